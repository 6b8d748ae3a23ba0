using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One word cell of the "find the new word" mini game. A click hands the item to callOnClick (set
/// to null once the game stops taking picks); the background colour shows normal, wrong or right.
/// </summary>
public class MiniGameWordItem : MonoBehaviour
{
    private const float AnimTime = 0.25f;

    public Text textWord;
    public Image imageBg;
    public Color normalColor = Color.white;
    public Color wrongColor = Color.red;
    public Color rightColor = Color.green;

    public Action<MiniGameWordItem> callOnClick;

    private string _word;
    private MiniGameFindNewWord _owner;

    public string Word
    {
        get { return _word; }
    }

    public void InitData(string word, MiniGameFindNewWord owner)
    {
        _word = word;
        _owner = owner;
        if (textWord != null)
        {
            textWord.text = word;
        }
    }

    /// <summary>
    /// The prefab's button calls this (wired in the inspector, as MiniGameEntranceItem.OnClickStart).
    /// </summary>
    public void OnClick()
    {
        if (callOnClick != null)
        {
            callOnClick(this);
        }
    }

    public void SetNormal()
    {
        SetColor(normalColor);
    }

    public void SetWrong()
    {
        SetColor(wrongColor);
    }

    /// <summary>
    /// isAnswer is true when the item is shown as the missed answer after a loss rather than
    /// picked; both look the same.
    /// </summary>
    public void SetRight(bool isAnswer)
    {
        SetColor(rightColor);
    }

    public void StartEnterAnim()
    {
        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, AnimTime);
    }

    /// <summary>
    /// Shrinks the item away, then destroys it (isDestroy) or only hides it.
    /// </summary>
    public void StartExitAnim(bool isDestroy)
    {
        transform.DOKill();
        transform.DOScale(Vector3.zero, AnimTime).OnComplete(() =>
        {
            if (isDestroy)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        });
    }

    public bool IsGameOver()
    {
        return _owner != null && _owner.IsGameOver();
    }

    private void SetColor(Color color)
    {
        if (imageBg != null)
        {
            imageBg.color = color;
        }
    }
}
