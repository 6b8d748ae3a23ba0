/*
 * Shows the word the player is currently pressing and lays out found words in up to four rows,
 * driven by messages from the shared message manager. On level load it clears the rows and re-adds
 * the found words from the normal or daily manager. A correct answer appends a word item and
 * clears the pressed word. An incorrect one either shakes the pressed word before clearing it or
 * clears it at once. Each row takes words until the next word's estimated width would overflow the
 * row's preferred width; then the next row is used and the pressed-word layer moves down.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnswerArea : MonoBehaviour, IMessageObserver
{
    /// <summary>
    /// Caps the row index in enterNewRow, so once the last row is reached every further word is
    /// placed in that final row.
    /// </summary>
    private const int MaxRowCount = 4;
    public Transform usedLayer;
    public Transform pressedLayer;
    public Transform[] rows = new Transform[MaxRowCount];
    public CanvasGroup cgAnswerArea;

    public CanvasGroup cgPressedContent;
    public Image pressedBg;

    public Text pressedText;

    /// <summary>
    /// Index of the row that receives new words; clearAnswerArea resets it to 0.
    /// </summary>
    private int _rowIndex = 0;
    private Coroutine _cgCoroutine;
    /// <summary>
    /// Local position of pressedLayer captured in Start; enterNewRow offsets from it by 62 units
    /// per row.
    /// </summary>
    public Vector3 _pressedWordPosOriginal;

    void Start()
    {
		MessageEventMgr.Instance.RegisterObserver(this);
        initData();
		// Starts with the pressed-word panel hidden at alpha 0.
		_updatePressedWord(string.Empty);
    }

    void initData()
    {
        _pressedWordPosOriginal = pressedLayer.localPosition;
    }

    private void OnDestroy()
    {
        MessageEventMgr.Instance.RemoveObserver(this);
    }

	// Update is called once per frame
	void Update () 
	{
		
	}

    void _updateColorTheme()
    {
    }

    private void _updatePressedWord(string p_strPressedString)
    {
        pressedText.text = p_strPressedString;
        // An empty string hides the panel immediately. The pending resize coroutine and any alpha
        // tween are stopped so nothing fades it back in. StopAllCoroutines also halts every other
        // coroutine on this component, such as addFoundWordToArea.
        if (p_strPressedString.Length <= 0)
        {
            if(_cgCoroutine != null)
            {
                this.StopAllCoroutines();
                this.StopCoroutine(_cgCoroutine);
            }
            DOTween.Kill(cgPressedContent);
            cgPressedContent.alpha = 0.0f;
        }
        else
        {
            DOTween.Kill(cgPressedContent);
            // For non-empty text, the background is resized after a short wait, then faded in only
            // if it is currently hidden.
            _cgCoroutine = StartCoroutine(AdjustPressedAreaSize());
        }
    }

    private void _shakeAnswerArea()
    {
        // Moves to local X 10 over 0.08 s with 4 yoyo loops (out and back twice, 0.32 s in all),
        // then clears the pressed word.
        cgPressedContent.transform.DOLocalMoveX(10.0f, 0.08f).SetLoops(4, LoopType.Yoyo).OnComplete(
            () =>
            {
				_updatePressedWord(string.Empty);
            }
        );
    }

    IEnumerator AdjustPressedAreaSize()
	{
        cgPressedContent.gameObject.SetActive(true);
		// Waits GameConst.TimeDuration_Tiny (0.015 s) before SetNativeSize measures the text.
		yield return new WaitForSeconds(GameConst.TimeDuration_Tiny);
		pressedText.SetNativeSize();
		Vector2 wordSize = pressedText.rectTransform.sizeDelta;
		// Width grows by two font sizes and height by half a font size; e.g. fontSize 40 and text
		// 200x50 give 280x70 (40/2 = 20 by integer division).
		Vector2 bgSize = wordSize + new Vector2(pressedText.fontSize*2, pressedText.fontSize/2);
		pressedBg.rectTransform.sizeDelta = bgSize;

        // Fades in only from near-zero alpha, so changing the text while the panel is visible does
        // not restart the fade. The fade takes 3.0 / 15 = 0.2 s.
        if(cgPressedContent.alpha <= GameConst.MinValue)
        {
            StartCoroutine(FadeEffect.fadeCanvasGroup(cgPressedContent, true, GameConst.TimeDuration_ForAWhile / 15));
            yield return true;
        }
	}

    private void OnLevelWin()
    {
        if(cgAnswerArea != null)
        {
            StartCoroutine(FadeEffect.fadeCanvasGroup(cgAnswerArea, false, GameConst.TimeDuration_Short / 2));
        }
    }

    private void clearAnswerArea()
    {
        // Empties every row and restores full opacity after a win fade-out.
        foreach (Transform row in rows)
        {
            Utility.RemoveAllChildren(row);
        }
        cgAnswerArea.alpha = 1;
        _rowIndex = 0;
    }

    IEnumerator addFoundWordToArea()
    {
        // Stays null in any other mode, and then nothing is added.
        List<string> foundWordList = null;
        if(GameApp.Mode == GameMode.Normal)
        {
            foundWordList = LevelDataMgr.Instance.GetAllFoundWord();
        }
		else if(GameApp.Mode == GameMode.Daily)
        {
			foundWordList = DailyPuzzleMgr.Instance.GetAllFoundWord();
        }

		if (foundWordList != null && foundWordList.Count > 0)
        {
            foreach (string word in foundWordList)
            {
                addAnswerToArea(word);
                // Unity treats a yielded float like null, so each word is added one frame after
                // the previous one.
                yield return GameConst.TimeDuration_Tiny;
            }
        }
    }

    private void addAnswerToArea(string p_strAnswer)
    {
        GameObject prefabWord = PrefabMgr.Instance.loadItemPrefab("AnswerWordItem");
        GameObject wordItem = GameObject.Instantiate(prefabWord);
        // The word goes into the current row if it fits, otherwise into the next row.
        if (!checkFillAnother(p_strAnswer))
        {
            enterNewRow();
        }
        wordItem.transform.SetParent(rows[_rowIndex], false);
        wordItem.GetComponent<AnswerWordItem>().Content = p_strAnswer;
 
    }

    void enterNewRow()
    {
        _rowIndex += 1;
        _rowIndex = Mathf.Min(_rowIndex, MaxRowCount - 1);
        // Moves the pressed-word layer 62 units down per row index; e.g. row 2 sits 124 units
        // below its original position.
        pressedLayer.localPosition = _pressedWordPosOriginal - _rowIndex * new Vector3(0, 62f, 0);
    }

    bool checkFillAnother(string p_strAnswer)
    {
        // Estimated width is FontSize times the word length plus two; "WORD" gives 30 × 6 = 180.
        float newWordWidth = AnswerWordItem.FontSize * (p_strAnswer.Length + 2);
        float margin = rows[_rowIndex].GetComponent<HorizontalLayoutGroup>().padding.horizontal;
        int childrenCount = rows[_rowIndex].childCount;
        float usedRowWidth = 0;
        for (int i = 0; i < childrenCount; i++)
        {
            // Each existing item counts its LayoutElement preferred width plus the row's
            // horizontal padding.
            usedRowWidth += rows[_rowIndex].GetChild(i).GetComponent<LayoutElement>().preferredWidth + margin;
        }

        // Compares against the row's own LayoutElement; every row needs both a
        // HorizontalLayoutGroup and a LayoutElement, and every item needs a LayoutElement.
        if (usedRowWidth + newWordWidth > rows[_rowIndex].GetComponent<LayoutElement>().preferredWidth)
        {
            return false;
        }
        return true;
    }

    void processWhenAnswerIncorrect(AnswerResult answerResult)
    {
        // NotAWord shakes the panel before clearing it; any other incorrect result clears it at
        // once.
        if (answerResult == AnswerResult.NotAWord)
        {
            _shakeAnswerArea();
        }
        else
        {
            _updatePressedWord(string.Empty);
        }
    }

    /// <summary>
    /// Message names this observer gives the manager; handleNotification switches on the same
    /// strings, so a new message needs an entry in both places.
    /// </summary>
    public IList<string> ListNotificationInterests()
    {
        IList<string> result = new List<string>();

        result.Add("msg_level_on_load");
        result.Add("msg_on_answer_correct");
        result.Add("msg_pressed_new_button");
        result.Add("msg_color_theme_changed");
        result.Add("msg_normal_level_win");
        result.Add("msg_on_answer_incorrect");

        return result;
    }

    public void handleNotification(MessageEvent notification)
    {
        switch (notification.Name)
        {
            case "msg_level_on_load":
                {
                    clearAnswerArea();
                    StartCoroutine(addFoundWordToArea());
                }
                break;

            case "msg_pressed_new_button":
                {
                    // The body is read as a Hashtable; if "pressed_word" is absent, the panel is
                    // cleared.
                    Hashtable body = notification.Body as Hashtable;
                    if (body.ContainsKey("pressed_word"))
                    {
                        _updatePressedWord(body["pressed_word"].ToString());
                    }
                    else
                    {
                        _updatePressedWord(string.Empty);
                    }
                }
                break;

            case "msg_on_answer_correct":
                {
                    Hashtable body = notification.Body as Hashtable;
                    addAnswerToArea(body["pressed_word"].ToString());
                    _updatePressedWord(string.Empty);
                }
                break;

            case "msg_on_answer_incorrect":
                {
                    // Here the body is an AnswerResult value rather than a Hashtable.
                    AnswerResult answerResult = (AnswerResult)notification.Body;
                    processWhenAnswerIncorrect(answerResult);
                }
                break;

            case "msg_color_theme_changed":
                {
                    _updateColorTheme();
                }
                break;

            case "msg_normal_level_win":
                {
                    OnLevelWin();
                    // Clears the level's stored found words after starting the fade-out.
                    LevelDataMgr.Instance.ClearLevelFoundWord();
                }
                break;

            default:
                break;
        }
    }
}
