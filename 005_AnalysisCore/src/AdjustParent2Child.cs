/*
 * Resizes the target RectTransform to the preferred size reported by a layout element on this
 * object, plus fixed offsets. This runs once at Start and again from the inspector context menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdjustParent2Child : MonoBehaviour
{
    ILayoutElement source;
    public RectTransform target;
    public bool adjustHeight = false;
    public bool adjustWidth = true;
    public float widthOffset = 20;
    public float heightOffset = 20;
    public float maxHeight = 400f;
    void Start()
    {
        Adjust();
    }

    [ContextMenu("adjust")]
    public void Adjust()
    {
        // The layout element is looked up on every call, so it must exist on this object and
        // target must be assigned before Adjust runs.
        source = GetComponent<ILayoutElement>();
        if (adjustWidth)
        {
            // The width is clamped by maxHeight; e.g. preferredWidth 500 + offset 20 = 520 becomes
            // min(520, 400) = 400.
            target.sizeDelta = new Vector2(Mathf.Min(source.preferredWidth + widthOffset,maxHeight), target.sizeDelta.y);
        }
        if (adjustHeight)
        {
            target.sizeDelta = new Vector2(target.sizeDelta.x, source.preferredHeight + heightOffset);
        }
    }
}
