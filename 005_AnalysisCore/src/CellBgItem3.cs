/*
 * Draws one grid cell's background from a CellBgController3.GridInfo. A full cell shows only the
 * fullGo object. Any other cell shows notFullGo with four corners and four edges. Each corner's
 * CornerDetail value indexes cornerSprs, and each corner is rotated or mirrored by position. Edges
 * share one horizontal and one vertical sprite and are turned 180° for the opposite side. A null
 * info changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

using CornerDetail = CellBgController3.CornerDetail;
using CornerPos = CellBgController3.CornerPos;
using EdgePos = CellBgController3.EdgePos;

public class CellBgItem3 : MonoBehaviour {
    public GameObject fullGo;
    public GameObject notFullGo;
    public Image topLeft;
    public Image topRight;
    public Image btmLeft;
    public Image btmRight;
    public Image edgeTop;
    public Image edgeBtm;
    public Image edgeLeft;
    public Image edgeRight;
    [Tooltip("0 空 1 top横 2 right竖")]
    public Sprite[] edgeSprs;
    [Tooltip("x|x|x hasLeft|hasRight|hasTop")]
    public Sprite[] cornerSprs;


    /// <summary>
    /// A full cell also renames its GameObject to "FullGo". A non-full cell sets its corners and
    /// edges every time, so a reused item is fully redrawn.
    /// </summary>
    internal void Init(CellBgController3.GridInfo gridInfo) {
        if (gridInfo == null) return;
        if (gridInfo.isFull) {
            this.gameObject.name = "FullGo";
            fullGo.SetActive(true);
            notFullGo.SetActive(false);
        } else {
            fullGo.SetActive(false);
            notFullGo.SetActive(true);
            SetCorner(topLeft, gridInfo.topLeft, CornerPos.TopLeft);
            SetCorner(topRight, gridInfo.topRight, CornerPos.TopRight);
            SetCorner(btmLeft, gridInfo.btmLeft, CornerPos.BtmLeft);
            SetCorner(btmRight, gridInfo.btmRight, CornerPos.BtmRight);

            SetEdge(edgeTop, gridInfo.hasTop, EdgePos.Top);
            SetEdge(edgeBtm, gridInfo.hasBtm, EdgePos.Btm);
            SetEdge(edgeLeft, gridInfo.hasLeft, EdgePos.Left);
            SetEdge(edgeRight, gridInfo.hasRight, EdgePos.Right);
        }
    }

    /// <summary>
    /// Paints the full tile and all eight parts black.
    /// </summary>
    private void AdjustColor() {
        var color = Color.black;
        fullGo.GetComponent<Image>().color = color;
        topLeft.color = color;
        topRight.color = color;
        btmLeft.color = color;
        btmRight.color = color;
        edgeTop.color = color;
        edgeBtm.color = color;
        edgeLeft.color = color;
        edgeRight.color = color;
    }

    /// <summary>
    /// Top and Btm share edgeSprs[1], while Left and Right share edgeSprs[2]. Bottom and left are
    /// those sprites turned 180° about z.
    /// </summary>
    private void SetEdge(Image img, bool hasEdge, EdgePos pos) {
        if (hasEdge) {
            img.gameObject.SetActive(true);
            switch (pos) {
                case EdgePos.Btm:
                    img.sprite = edgeSprs[1];
                    img.transform.eulerAngles = new Vector3(0, 0, 180);
                    break;
                case EdgePos.Top:
                    img.sprite = edgeSprs[1];
                    img.transform.eulerAngles = new Vector3(0, 0, 0);
                    break;
                case EdgePos.Left:
                    img.sprite = edgeSprs[2];
                    img.transform.eulerAngles = new Vector3(0, 0, 180);
                    break;
                case EdgePos.Right:
                    img.sprite = edgeSprs[2];
                    img.transform.eulerAngles = new Vector3(0, 0, 0);
                    break;
            }
        } else {
            img.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// cornerSprs must have an entry for every nonzero CornerDetail value, because the value is
    /// used directly as the index. All four positions reuse the top-left sprite.
    /// </summary>
    private void SetCorner(Image img, CornerDetail corner, CornerPos pos) {
        int cornerNum = (int)corner;
        // Zero means no corner and hides the image; any other value shows it again.
        if (cornerNum == 0) {
            img.gameObject.SetActive(false);
            return;
        }
        img.gameObject.SetActive(true);
        img.sprite = cornerSprs[(int)corner];
        switch (pos) {
            case CornerPos.TopLeft:
                img.transform.eulerAngles = Vector3.zero;
                break;
            case CornerPos.TopRight:
                img.transform.eulerAngles = new Vector3(0, 0, 270);
                break;
            case CornerPos.BtmLeft:
                // This Euler triple equals a 180° turn about x. It mirrors the top-left art top to
                // bottom instead of rotating it.
                img.transform.eulerAngles = new Vector3(0, 180, 180);
                break;
            case CornerPos.BtmRight:
                img.transform.eulerAngles = new Vector3(0, 0, 180);
                break;
        }
    }
}
