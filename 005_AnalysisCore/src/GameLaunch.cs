/*
 * Splash screen that picks the background color and logo for the build's distribution channel. It
 * fades the logo in over one second along a curve, then moves to the main scene after 1.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRix.Analytics;
using SelbeRix.App;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;

public class GameLaunch : MonoBehaviour
{
    public Image imageBgForColor;
    public Image[] LaunchImgs;
    public Color[] bgColor;
    private const float DurationTime = 1.0f;
    private Image _gameLogo;
    private int _channelIndex;
    public AnimationCurve m_colorCurve;
    private void Start()
    {
        // Channels are numbered from 1, so channel 1 selects index 0; LaunchImgs needs at least
        // three entries and an entry for every channel.
        _channelIndex = (int)BuildSettings.DistChannels - 1;
        InitBgColor();
        SetLaunchImage();
        StartCoroutine(_progressLaunch());
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void InitBgColor()
    {
        // With fewer than three colors, the background keeps its scene color.
        if (imageBgForColor != null && bgColor.Length >= 3)
        {
            imageBgForColor.color = bgColor[_channelIndex];
        }
    }
    void SetLaunchImage()
    {
        LaunchImgs[0].gameObject.SetActive(false);
        LaunchImgs[1].gameObject.SetActive(false);
        LaunchImgs[2].gameObject.SetActive(false);
        _gameLogo = LaunchImgs[_channelIndex];
        _gameLogo.gameObject.SetActive(true);
    }

    IEnumerator _progressLaunch()
    {
        _gameLogo.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        _gameLogo.DOColor(Color.white, DurationTime).SetEase(m_colorCurve);
        // The total wait is 0.5 + 1.0 = 1.5 s, so the logo holds full opacity for half a second
        // before the transition.
        yield return new WaitForSeconds(DurationTime / 2.0f);
        yield return new WaitForSeconds(DurationTime);
        FadeTransition.instance.transitionScene("MainNew", 0.5f, 0.5f);
    }
}
