// Stand-in for Unity's rendering, animation, canvas and input-helper types (namespace UnityEngine): Camera, Canvas,
// CanvasGroup, Renderer, LineRenderer, Mesh, MeshFilter, Material, Sprite, Texture2D, Font, AudioClip, Animation,
// Animator, ParticleSystem, Collider2D, PolygonCollider2D, GUILayout, TouchScreenKeyboard, RectOffset, TextAnchor,
// ICanvasRaycastFilter, RectTransformUtility. Plain holders: nothing is drawn, played or simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // As in Unity: the first enabled camera tagged "MainCamera", else null.
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
        // Screen and world coincide headless.
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        // Screen and world coincide headless: the local point is the offset from the rect's position.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }
    }

    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int horizontal => left + right;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class LineRenderer : Renderer
    {
        public int positionCount { get; set; }
        public bool useWorldSpace { get; set; } = true;
        public void SetPositions(Vector3[] positions) { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public void RecalculateBounds() { }
        public void RecalculateTangents() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Material : Object { }
    public class Font : Object { }
    public class AudioClip : Object { }

    public class Texture2D : Object
    {
        // A blank placeholder texture: every pixel is clear.
        public Color GetPixel(int x, int y) => default;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect textureRect { get; set; }
    }

    public class Animation : Behaviour
    {
        // No clips exist headless: Play reports that nothing was played.
        public bool Play(string animation) => false;
        public void CrossFade(string animation) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> m_ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        public int GetInteger(string name) => m_ints.TryGetValue(name, out var v) ? v : 0;
        public void SetInteger(string name, int value) => m_ints[name] = value;
        public void SetBool(string name, bool value) => m_bools[name] = value;
        public void Play(string stateName) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    public class ParticleSystem : Component { }

    public class Collider2D : Behaviour
    {
        // No shape exists headless: no point overlaps.
        public bool OverlapPoint(Vector2 point) => false;
    }

    public class PolygonCollider2D : Collider2D { }

    public class GUILayoutOption { }

    public static class GUILayout
    {
        // No immediate-mode GUI headless: a button is never pressed.
        public static bool Button(string text, params GUILayoutOption[] options) => false;
    }

    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1 }

    public class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }
        // Opens a keyboard that stays active until the host sets done, wasCanceled or active.
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) => new TouchScreenKeyboard { text = text, active = true };
        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get; set; }
        public bool wasCanceled { get; set; }
    }
}
