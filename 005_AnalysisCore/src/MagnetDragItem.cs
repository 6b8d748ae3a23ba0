/*
 * Lets a magnet icon be dragged inside a bounded area and keeps where it is dropped. SetData shows
 * the magnet's sprite, places it at the saved position and narrows the drag bounds by the item's
 * size. A drag begins only on an opaque pixel of the sprite, follows the pointer with the grab
 * offset kept, is clamped to the bounds, and writes the final position back into the position
 * record when it ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MagnetDragItem : MonoBehaviour , IBeginDragHandler, IDragHandler, IEndDragHandler , ICanvasRaycastFilter {
    public Image magnetIcon;

    bool isDrag;
    MagnetPosData curMagnetPosData;

    /// <summary>
    /// Default limits used until SetData replaces them with bounds taken from the container.
    /// </summary>
    private DailyMagnetsHistoryDialog.EdgeBound parentBound = new DailyMagnetsHistoryDialog.EdgeBound(-443.85f, 443.85f, 672.21f, -672.21f);

    Vector2 offset = Vector2.zero;

    internal void SetData(MagnetPosData magnetPosData, DailyMagnetsHistoryDialog.EdgeBound containerBound) {
        curMagnetPosData = magnetPosData;

        magnetIcon.sprite = Singleton<DailyPuzzleMgr>.Instance.GetSpriteByFridgeMagnetID(magnetPosData.id, isFindFinished: true);
        magnetIcon.SetNativeSize();

        this.transform.localPosition = magnetPosData.localPos;

        parentBound = GetTransformBound(containerBound);
    }

    /// <summary>
    /// Moves each container edge inward by half the item's width or height. Example: container left
    /// -443.85 and a 100-wide item give a left limit of -393.85.
    /// </summary>
    DailyMagnetsHistoryDialog.EdgeBound GetTransformBound(DailyMagnetsHistoryDialog.EdgeBound containerBound)
    {
        var rect = (transform as RectTransform).rect;

        return new DailyMagnetsHistoryDialog.EdgeBound(containerBound.left + rect.width/2, containerBound.right - rect.width/2, containerBound.top - rect.height/2, containerBound.btm + rect.height / 2);
    }





    /// <summary>
    /// Hit test by sprite alpha: the point becomes a fraction of the rect measured from its pivot,
    /// is mapped into the sprite's area of its texture, and counts only if that pixel's alpha is
    /// above 0.8. Example: pivot 0.5, width 200, local x -50 gives (-50 + 100) / 200 = 0.25.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
        RectTransform rectTrasform = (RectTransform)transform;
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, sp, eventCamera, out local);
        Sprite sprite = magnetIcon.sprite;
        if (sprite == null) return false;
        //计算相对于transform中心的百分比位置
        Vector2 pivotBasedPos = new Vector2((local.x + rectTrasform.pivot.x * rectTrasform.rect.width) / rectTrasform.rect.width, (local.y + rectTrasform.pivot.y * rectTrasform.rect.height) / rectTrasform.rect.height);
        //获取像素坐标
        Rect rect = magnetIcon.sprite.textureRect;

        int xOnTex = Mathf.FloorToInt(rect.x + rect.width * pivotBasedPos.x);
        int yOnText = Mathf.FloorToInt(rect.y + rect.height * pivotBasedPos.y);
        // GetPixel needs a readable texture; otherwise the exception is logged and the point
        // counts as a miss.
        try {
            Color pixel = sprite.texture.GetPixel(xOnTex, yOnText);
            return pixel.a > 0.8f;
        }catch(UnityException) {
            Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
            return false;
        }
    }

    public void OnBeginDrag(PointerEventData eventData) {
        if (!IsRaycastLocationValid(eventData.position, eventData.enterEventCamera)) return;

        // Remembers where inside the item it was grabbed, so OnDrag keeps that point under the
        // pointer instead of jumping to the centre.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, Input.mousePosition, Camera.main, out offset);

        // Drawn above sibling magnets while it moves.
        transform.SetAsLastSibling();

        isDrag = true;
    }



    public void OnDrag(PointerEventData eventData) {
        if (!isDrag) return;

        Vector2 local;
        // Pointer converted into the parent's space, the space localPosition uses.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, Input.mousePosition, Camera.main, out local);
        SetLocalPos(local - offset);
    }


    void SetLocalPos(Vector2 pos) {
        pos.x = Mathf.Clamp(pos.x, parentBound.left, parentBound.right);
        pos.y = Mathf.Clamp(pos.y, parentBound.btm, parentBound.top);
        transform.localPosition = pos;
    }

    /// <summary>
    /// eventData is not read, so OnApplicationFocus can pass null.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData) {
        isDrag = false;
        offset = Vector2.zero;

        if (curMagnetPosData != null)
        {
            // Writes into the record given to SetData, so the new position is seen wherever that
            // record is kept.
            curMagnetPosData.localPos = transform.localPosition;
        }
    }

    /// <summary>
    /// Regaining focus ends any drag in progress, so a drag broken off by losing focus does not
    /// stay active.
    /// </summary>
    public void OnApplicationFocus(bool focus) {
        if(focus)OnEndDrag(null);
    }
}
