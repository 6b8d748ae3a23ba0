/*
 * Helpers for delayed callbacks, day differences, a base-32 code and CanvasGroup fades. The delay
 * helpers run their coroutines on GameApp.Instance, so a callback fires only while that object
 * keeps running coroutines. Base10To32 and Base32To10 share one 32-character alphabet in which
 * each character's position is its digit value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public static class GameUtils
{
    public static void WaitForFramesDo(int frameCount = 1, Action callback = null)
    {
        GameApp.Instance.StartCoroutine(ToWaitForFramesDo(frameCount, callback));
    }

    public static void WaitForSecondsDo(float seconds = 1f, Action callback = null)
    {
        GameApp.Instance.StartCoroutine(ToWaitForSecondsDo(seconds, callback));
    }

    static IEnumerator ToWaitForSecondsDo(float seconds, Action callback)
    {
        // WaitForSeconds uses scaled time, so Time.timeScale stretches the delay.
        yield return new WaitForSeconds(seconds);
        if (callback != null)
            callback.Invoke();
        yield return true;
    }

    static IEnumerator ToWaitForFramesDo(int frameCount, Action callback)
    {
        // A frameCount of 1 waits one frame; 0 or less runs the callback within the StartCoroutine
        // call, before any yield.
        while (frameCount-- > 0)
            yield return null;
        if (callback != null)
            callback.Invoke();
        yield return true;
    }

    /// <summary>
    /// 两日期相差天数
    /// </summary>
    /// <param name="dateStart">Date1</param>
    /// <param name="dateEnd">Date2</param>
    /// <returns></returns>
    public static int DateDiff(DateTime dateStart, DateTime dateEnd)
    {
        // Cutting both values back to their dates drops the time of day, so 23:00 to 01:00 the
        // next day counts as 1; the result is negative when dateEnd is earlier.
        DateTime startDate = Convert.ToDateTime(dateStart.ToShortDateString());
        DateTime endDate = Convert.ToDateTime(dateEnd.ToShortDateString());

        return (endDate - startDate).Days;
    }

    #region 哈希运算

    private const string createPuzzleBase32Code = "6B4ALXQ8CJYSNPTEUD73GMK9F5RWHZIV";

    public static string Base10To32(int n)
    {
        if (n <= 0)
        {
            // Zero and negative numbers both encode as the single character at index 0.
            return createPuzzleBase32Code[0].ToString();
        }

        string result = string.Empty;
        int digit = 0;
        while (n > 0)
        {
            digit = n % 32;
            // Digits are prepended, so the most significant digit comes first: 33 gives the
            // index-1 character twice.
            result = createPuzzleBase32Code[digit] + result;
            n /= 32;
        }
        return result;
    }

    public static int Base32To10(string code)
    {
        int result = 0;
        int index = code.Length - 1;
        int pow = 1;
        int digit = 0;
        for (; index >= 0; --index)
        {
            digit = createPuzzleBase32Code.IndexOf(code[index]);
            // A character outside the alphabet returns -1; the index-0 character adds nothing but
            // still moves the place value up.
            if (digit > 0)
            {
                result += digit * pow;
            }
            else if (digit < 0)
            {
                return -1;
            }

            pow *= 32;
        }

        return result;
    }
    #endregion

    //渐变显示
    public static void GraduallyShow(GameObject target, float time, float startAlpha = 0, float endAlpha = 1, Action callBack = null)
    {
        // Activates the target, sets startAlpha at once, then uses DOTween to fade to endAlpha
        // over time seconds and calls callBack when the tween completes.
        if (!target.activeSelf)
            target.SetActive(true);
        var canvasGroup = GetAddComponent<CanvasGroup>(target);
        canvasGroup.alpha = startAlpha;
        //渐变动效
        canvasGroup.DOFade(endAlpha, time).OnComplete(() =>
        {
            if (callBack != null)
                callBack();
        });
    }

    public static T GetAddComponent<T>(GameObject target) where T : Component
    {
        var t = target.GetComponent<T>();
        if (t == null) t = target.AddComponent<T>();
        return t;
    }
}
