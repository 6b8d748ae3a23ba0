/*
 * Builds the look of one cell background from a CellBgController.CellBgInfo. It sets four side
 * images, each to an edge sprite or a no-line sprite, and then picks each of the four corners. A
 * corner can be a full tile, a vertical or horizontal edge, a corner sprite, a flipped image or
 * nothing. The sides are set first, and the whole side container is hidden for an empty cell.
 * Sizes come from normalSize and bigSize.
 */
using UnityEngine;
using UnityEngine.UI;

using DirType = CellBgItem.DirType;

public class CellBgItem : MonoBehaviour {
    /// <summary>
    /// Position tags for the corners and sides. SetSideSpr reads Top and Btm to choose the size
    /// orientation.
    /// </summary>
    public enum DirType {
        TopLeft = 0,
        TopRight = 1,
        BtmLeft = 2,
        BtmRight = 3,
        Top = 4,
        Btm = 5,
        Left = 6,
        Right = 7,
    }

    public RectTransform sideContainer;
    public Text testText;
    public Image topSlide;
    public Image rightSlide;
    public Image leftSlide;
    public Image btmSlide;

    public Image topLeft;
    public Image topRight;
    public Image btmLeft;
    public Image btmRight;

    public Image topLeftFlip;
    public Image topRightFlip;
    public Image btmLeftFlip;
    public Image btmRightFlip;

    public Sprite leftTop;
    public Sprite rightTop;
    public Sprite leftBtm;
    public Sprite rightBtm;

    public Sprite topEdge;
    public Sprite btmEdge;
    public Sprite leftEdge;
    public Sprite rightEdge;

    public Sprite halfSpr;
    public Sprite halfFlipSpr;

    public Sprite fullSpr;
    public Sprite hengLineSide;
    public Sprite noLineSlide;
    public Sprite shuLineSlide;

    /// <summary>
    /// Both are 95, so every sizeDelta set here is 95 by 95. The width and height choices below
    /// only have an effect if the two differ.
    /// </summary>
    private float normalSize = 95;
    private float bigSize = 95;

    /// <summary>
    /// Each corner gets its own image and flip image, the matching corner sprite, and the
    /// horizontal and vertical edge sprites from the sides it touches.
    /// </summary>
    public void Init(CellBgController.CellBgInfo cellInfo) {
        this.SetSideBoarder(cellInfo);
        SetCorner(topLeft, topLeftFlip, DirType.TopLeft, leftTop, topEdge, leftEdge, cellInfo.topLeft);
        SetCorner(topRight, topRightFlip, DirType.TopRight, rightTop, topEdge, rightEdge, cellInfo.topRight);
        SetCorner(btmLeft, btmLeftFlip, DirType.BtmLeft, leftBtm, btmEdge, leftEdge, cellInfo.btmLeft);
        SetCorner(btmRight, btmRightFlip, DirType.BtmRight, rightBtm, btmEdge, rightEdge, cellInfo.btmRight);
    }

    private void SetSideBoarder(CellBgController.CellBgInfo cellInfo) {
        // An empty cell only hides the side container. Its corners are still set by Init.
        if (!cellInfo.isEmpty) {
            sideContainer.gameObject.SetActive(true);
            SetSideSpr(cellInfo.leftBoder, leftSlide, DirType.Left, leftEdge, noLineSlide);
            SetSideSpr(cellInfo.rightBoder, rightSlide, DirType.Right, rightEdge, noLineSlide);
            SetSideSpr(cellInfo.topBoder, topSlide, DirType.Top, topEdge, noLineSlide);
            SetSideSpr(cellInfo.btmBoder, btmSlide, DirType.Btm, btmEdge, noLineSlide);
        } else {
            sideContainer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Left and Right edges get width bigSize, while Top and Btm get height bigSize. Without a
    /// border, only the sprite changes and the image keeps its previous size.
    /// </summary>
    private void SetSideSpr(bool hasBoder, Image img, DirType type, Sprite lineEdge, Sprite noLineSlide) {
        if (hasBoder) {
            img.sprite = lineEdge;
            var isHeng = type == DirType.Top || type == DirType.Btm;
            if (!isHeng) {
                img.rectTransform.sizeDelta = new Vector2(bigSize, normalSize);
            } else {
                img.rectTransform.sizeDelta = new Vector2(normalSize, bigSize);
            }
        } else {
            img.sprite = noLineSlide;
        }
    }

    /// <summary>
    /// Only one of the two images is active at a time. halfFlip shows the flip image with whatever
    /// sprite it already has. Any value not listed, like none, hides both.
    /// </summary>
    private void SetCorner(Image img, Image imgFlip, DirType type, Sprite cornerSpr, Sprite hengSpr, Sprite shuSpr, CellBgController.AngleType angleType) {
        switch (angleType) {
            case CellBgController.AngleType.full:
                img.gameObject.SetActive(true);
                imgFlip.gameObject.SetActive(false);
                img.rectTransform.sizeDelta = new Vector2(normalSize, normalSize);
                img.sprite = this.fullSpr;
                break;
            case CellBgController.AngleType.fullWithShuBoarder:
                img.gameObject.SetActive(true);
                img.sprite = shuSpr;
                img.rectTransform.sizeDelta = new Vector2(bigSize, normalSize);
                imgFlip.gameObject.SetActive(false);
                break;
            case CellBgController.AngleType.fullWithHengBoarder:
                img.gameObject.SetActive(true);
                img.sprite = hengSpr;
                img.rectTransform.sizeDelta = new Vector2(normalSize, bigSize);
                imgFlip.gameObject.SetActive(false);
                break;
            case CellBgController.AngleType.half:
                img.gameObject.SetActive(true);
                img.sprite = cornerSpr;
                img.rectTransform.sizeDelta = new Vector2(bigSize, bigSize);
                imgFlip.gameObject.SetActive(false);
                break;
            case CellBgController.AngleType.halfFlip:
                img.gameObject.SetActive(false);
                imgFlip.gameObject.SetActive(true);
                break;
            case CellBgController.AngleType.none:
            default:
                img.gameObject.SetActive(false);
                imgFlip.gameObject.SetActive(false);
                break;
        }
    }
}
