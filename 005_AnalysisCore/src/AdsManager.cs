using System;
using SelbeRix.Ads;
using UnityEngine;

/// <summary>
/// The game's ad wrapper over AdsService. Full-screen ads keep a cool-down between them: a shown
/// interstitial or reward video restarts it, so the app-focus interstitial that follows an ad's
/// return to the app is refused. No interstitial shows once no-ads is bought.
/// </summary>
public static class AdsManager
{
    /// <summary>
    /// Seconds between two full-screen ads (the game constants table names no such key).
    /// </summary>
    private const float AdCDSeconds = 60f;

    /// <summary>
    /// Time.realtimeSinceStartup of the last full-screen ad; far in the past before the first.
    /// </summary>
    private static float s_lastAdTime = float.MinValue;

    /// <summary>
    /// Seconds until the next interstitial may show; 0 when it may show now.
    /// </summary>
    public static float GetLeftNextAdTime()
    {
        return Math.Max(0f, s_lastAdTime + AdCDSeconds - Time.realtimeSinceStartup);
    }

    public static void ClearAdCDNow()
    {
        s_lastAdTime = float.MinValue;
    }

    public static void ShowInterstitial(string tag)
    {
        if (Singleton<EventDataMgr>.Instance.IsNoAds || GetLeftNextAdTime() > 0f || !AdsService.IsInterstitialAvailable(tag))
        {
            return;
        }
        s_lastAdTime = Time.realtimeSinceStartup;
        AdsService.ShowInterstitial(tag);
        AdsService.FetchInterstitial();
        MessageEventMgr.Instance.SendNotification(GameEventType.Msg_Interstitial_Ads_Close);
    }

    public static bool IsRewardVideoAvailable(string tag)
    {
        return AdsService.IsRewardVideoAvailable(tag);
    }

    public static void ShowRewardVideo(string tag, Action<RewardVideoStatus> callback)
    {
        AdsService.ShowRewardVideo(tag, status =>
        {
            if (status != RewardVideoStatus.NotReady)
            {
                s_lastAdTime = Time.realtimeSinceStartup;
                AdsService.FetchRewardVideo();
            }
            if (callback != null)
            {
                callback(status);
            }
            MessageEventMgr.Instance.SendNotification(GameEventType.Msg_Reward_Ads_Close);
        });
    }
}
