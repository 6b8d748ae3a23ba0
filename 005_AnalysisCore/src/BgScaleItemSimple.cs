/*
 * Stretches a RectTransform to the full-screen background position and size given by
 * ScreenSafeArea, once in Start.
 */
using UnityEngine;

public class BgScaleItemSimple : MonoBehaviour {
    public RectTransform rectBg;
    void Start() {
        _updateBGToFullScreen();
    }

    // Update is called once per frame
    void Update() {

    }

    private void _updateBGToFullScreen() {
        // When no rect is assigned in the inspector, the one on this object is used.
        if(rectBg == null) {
            rectBg = this.GetComponent<RectTransform>();
        }
        rectBg.anchoredPosition = ScreenSafeArea.GetAnchoredPositionForFullScreenBg();
        rectBg.sizeDelta = ScreenSafeArea.GetDeltaSizeForFullScreenBg();
    }
}
