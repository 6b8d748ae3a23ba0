/*
 * Places this object to follow a point on a scaled background, and only moves it when the screen
 * counts as thinner than the design.
 */
using UnityEngine;

public class BgScaleItemAnchorPoint : MonoBehaviour {
    public float targetScale;
    public Vector3 localPointInTarget;
    public BgScaleItem scaleItem;
    void Start() {
        if(GameApp.Instance.IsScreenMoreThinThanDesign()) {
            var realScale = (float)Screen.height * GameConst.DesiginResolution_Width / (Screen.width * GameConst.DesiginResolution_Height);
            // The point is scaled by this item's own targetScale and by the background's screen
            // factor. It is then mapped through the background's parent, so it uses the same space
            // as the scaled layer.
            Vector2 pointPos = localPointInTarget * targetScale * realScale;
            Debug.Log(pointPos);
            this.transform.position = scaleItem.transform.parent.TransformPoint(pointPos);
        }
    }
}
