/*
 * Fits a container RectTransform inside the screen's safe area using four static inset values. The
 * static getters give full-screen backgrounds the opposite offset and size so they can reach back
 * out to the screen edges.
 */
using UnityEngine;

public class ScreenSafeArea : MonoBehaviour {
    private static float s_toTop = 0;
    private static float s_toBottom = 0;
    private static float s_toLeft = 0;
    private static float s_toRight = 0;

    public RectTransform container;

    void Awake()
    {
    }

	// Use this for initialization
	void Start () {
        _updateSafeAreaBg();
	}
	
	// Update is called once per frame
	void Update () {
	}

    void _updateSafeAreaBg() {
        if (container != null)
        {
            // Example: with a top inset of 88 and a bottom inset of 34, sizeDelta is (0, -122) and
            // anchoredPosition is (0, -27), which shrinks the container and moves it down between
            // the insets.
            container.sizeDelta = new Vector2(-(s_toLeft + s_toRight), -(s_toTop + s_toBottom));
            container.anchoredPosition = new Vector2((s_toLeft - s_toRight) / 2, (s_toBottom - s_toTop) / 2);
        }
    }

    /**
     * 获取刘海屏手机适配后数据
     */
    public static Vector2 GetAnchoredPositionForFullScreenBg() {
        // This is the negation of the container's shift, so a child background cancels the shift.
        return new Vector2((s_toLeft - s_toRight) / 2, (s_toBottom - s_toTop) / 2) * -1;
    }

    /**
     * 获取刘海屏手机适配后数据
     */
    public static Vector2 GetDeltaSizeForFullScreenBg() {
        return new Vector2(s_toLeft + s_toRight, s_toBottom + s_toTop);
    }

    public static float GetToTopDistance() {
        return s_toTop;
    }
}
