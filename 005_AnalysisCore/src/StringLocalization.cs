/*
 * Sets a legacy Text on this object, or a TextMeshProUGUI if there is none, to the localized
 * string for strKey, and does so only once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;



public class StringLocalization : MonoBehaviour {

	public string strKey;
    
	// Use this for initialization
	void Start () {
        Text text = GetComponent<Text>();
        if (text != null)
        {
            text.text = DictLocalizationMgr.GetText(strKey);
            return;
        }
        TextMeshProUGUI text_tmp_pro = GetComponent<TextMeshProUGUI>();
        if (text_tmp_pro != null)
        {
            text_tmp_pro.text = DictLocalizationMgr.GetText(strKey);
        }

    }
	
	// Update is called once per frame
	void Update () {
    }
}
