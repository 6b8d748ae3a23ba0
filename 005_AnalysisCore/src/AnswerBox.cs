/*
 * Drives one letter cell of an answer through four display states kept in state: 0 closed, 1
 * hinted, 2 opened and 3 disabled. Init fills in the text and closes the cell. ToHinted and ToOpen
 * reveal the letter with alpha tweens, and ToDisable hides every part. The letter colours come
 * from the shared GameTween singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Utils;

public class AnswerBox : MonoBehaviour
{
    public Image BottomImage;
    public Image HintedImage;
    public Image AnsweredImage;
    public Text Character;
    public int WordIndex;
    public int CharacterInWordIndex;
    public TweenAlpha HintTween;
    public TweenAlpha AnswerTween;
    public TweenAlpha AnimAlphaText;
    public int state;

    public void SetBottomImageFalse()
    {
        BottomImage.gameObject.SetActive(false);
    }

    public void SetBottomHintedImageFalse()
    {
        BottomImage.gameObject.SetActive(false);
        HintedImage.gameObject.SetActive(false);
    }

    public void Init(string character, int mapSize, int fontSize)
    {
        Character.fontSize = fontSize;
        Character.text = character;
        Character.color = MonoSingleton<GameTween>.Instance.CharacterButtonUnpressedColor;
        ToClose();
    }

    /// <summary>
    /// Closing hides the hint layer, the answer layer and the letter, but leaves BottomImage as it
    /// is, so a cell whose bottom was hidden earlier stays without it.
    /// </summary>
    public void ToClose()
    {
        state = 0;
        HintedImage.gameObject.SetActive(false);
        AnsweredImage.gameObject.SetActive(false);
        this.Character.enabled = false;
    }

    public void ToHinted()
    {
        state = 1;
        SetBottomImageFalse();
        HintedImage.gameObject.SetActive(true);
        this.Character.enabled = true;

        Character.color = MonoSingleton<GameTween>.Instance.CharacterButtonPressedColor;
        HintTween.PlayForward();
        AnimAlphaText.from = 0f;
        AnimAlphaText.to = 1f;
        AnimAlphaText.ResetToBeginning();
        AnimAlphaText.PlayForward();

    }
		
    public void ToOpen()
    {
        SetBottomHintedImageFalse();
        AnsweredImage.gameObject.SetActive(true);
        this.Character.enabled = true;
        Character.color = Color.white;

        // A cell that was hinted has already faded its letter in, so only the answer layer
        // animates; from any other state the letter fade also restarts at alpha 0.
        if (state == 1)
        {
            AnswerTween.PlayForward();
        }
        else
        {
            AnswerTween.PlayForward();
            AnimAlphaText.from = 0f;
            AnimAlphaText.to = 1f;
            AnimAlphaText.ResetToBeginning();
            AnimAlphaText.PlayForward();
        }
        // state is set last because the branch above must read the previous state.
        state = 2;
    }

    public void ToDisable()
    {
        state = 3;
        BottomImage.gameObject.SetActive(false);
        HintedImage.gameObject.SetActive(false);
        AnsweredImage.gameObject.SetActive(false);
        this.Character.enabled = false;
    }
}
