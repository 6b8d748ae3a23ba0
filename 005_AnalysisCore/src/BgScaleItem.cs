/*
 * Centers the assigned background layer at x and y zero and, when GameApp reports
 * IsScreenMoreThinThanDesign, scales it up so it covers the screen.
 */
using UnityEngine;

public class BgScaleItem : MonoBehaviour {
    public Transform bgLayer;
    void Start() {
        _scaleBg();
    }

    // Update is called once per frame
    void Update() {

    }

    private void _scaleBg() {
        if(bgLayer != null) {
            bgLayer.position = new Vector3(0, 0, bgLayer.position.z);
            if(GameApp.Instance.IsScreenMoreThinThanDesign()) {
                // The scale is the screen's height-to-width ratio divided by the design's. If the
                // screen ratio is 1.25 times the design's, the layer scales by 1.25.
                var realScale = (float)Screen.height * GameConst.DesiginResolution_Width / (Screen.width * GameConst.DesiginResolution_Height);
                bgLayer.localScale = realScale * Vector3.one;
            }
        }
    }
}
