/*
 * A single found-word label. The owner sets Content; on Start the text is shown and the item
 * starts invisible. After a short delay the background and layout size are fitted to the text
 * before the item fades in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnswerWordItem : MonoBehaviour
{
    public const int FontSize = 30;
    public Image bg;
    public Text textContent;
    public LayoutElement layoutEle;
    public CanvasGroup cgContent;
	private string _content;
    public string Content
	{
		get { return _content; }
		set
		{
			// Only stores the value; the label shows it when Start runs, so setting Content after
			// Start leaves the text unchanged.
			_content = value;
		}
	}

	// Use this for initialization
	void Start () 
	{
        _updateContent(_content);
        cgContent.alpha = 0.0f;
	}

    // Update is called once per frame
    void Update () 
	{
		
	}

	void _updateContent(string p_strContent)
	{
		textContent.text = p_strContent;
        StartCoroutine(AdjustItemSize());
	}

	IEnumerator AdjustItemSize()
	{
		yield return new WaitForSeconds(GameConst.TimeDuration_Tiny);
		textContent.SetNativeSize();
		Vector2 wordSize = textContent.rectTransform.sizeDelta;
        // Adds one font size of width and a quarter in height; fontSize 30 with text 120x36 gives
        // 150x43 (30/4 = 7 by integer division).
        Vector2 bgSize = wordSize + new Vector2(textContent.fontSize, textContent.fontSize / 4);
        bg.rectTransform.sizeDelta = bgSize;
		// Feeding the size back into the LayoutElement lets the row layout, and AnswerArea's width
		// check, see the real width.
		layoutEle.preferredWidth = bgSize.x;
        layoutEle.preferredHeight = bgSize.y;
		yield return StartCoroutine(FadeEffect.fadeCanvasGroup(cgContent, true, GameConst.TimeDuration_ForAWhile / 15));
	}
}
