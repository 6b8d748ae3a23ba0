/*
 * Once at Start, stretches contentLayer by the app's extra width and height scale factors with z
 * kept at 1, and skips a missing contentLayer.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullScreenScaleItem : MonoBehaviour {

    public Transform contentLayer;

	// Use this for initialization
	void Start () {
        _scaleContent();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void _scaleContent()
    {
        if (contentLayer != null)
        {
            float extraScaleWidth = GameApp.Instance.ExtraScaleInWidth();
            float extraScaleHeight = GameApp.Instance.ExtraScaleInHeight();
            contentLayer.localScale = new Vector3(extraScaleWidth,extraScaleHeight, 1.0f);
        }
    }

}
