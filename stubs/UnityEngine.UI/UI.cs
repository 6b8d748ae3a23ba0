// Stand-in for Unity's UGUI components (UnityEngine.UI): Graphic, Image, Text, Selectable, Button, Toggle,
// ScrollRect, Scrollbar, layout groups and elements, Mask, CanvasScaler, VertexHelper. Plain holders: a property
// stores and returns its value; nothing is drawn or laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
        protected bool useLegacyMeshGeneration { get; set; }
        // No sprite or font sizes exist headless, so the size stays as it is.
        public virtual void SetNativeSize() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic, ICanvasRaycastFilter
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }

    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Selectable : UIBehaviour
    {
        Image m_image;
        public bool interactable { get; set; } = true;
        // The target graphic; when none is assigned, the Image on the same object (as Unity's editor wires it).
        public Image image { get => m_image != null ? m_image : GetComponent<Image>(); set => m_image = value; }
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Scrollbar : Selectable
    {
        public float value { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform viewport { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }

    public interface ILayoutElement
    {
        float preferredWidth { get; }
        float preferredHeight { get; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        public virtual float preferredWidth { get; set; } = -1f;
        public virtual float preferredHeight { get; set; } = -1f;
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour { }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public float matchWidthOrHeight { get; set; }
    }
}
