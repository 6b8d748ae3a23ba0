/*
 * Tests the interstitial cool-down and the mini-game dialogs' focus blocking, driven by
 * EngineHost's simulated clock and frames. A fake client is installed in AdsService. It always has
 * an ad ready and counts every show, so the count reveals whether AdsManager let a request
 * through. The dialog fact builds its components directly and steps frames until the enter tween
 * finishes. Each fact resets EngineHost first, because the engine state and the ad service are
 * static and shared.
 */
using System;
using SelbeRix.Ads;
using UnityEngine;
using Xunit;

// The game's ad cool-down (AdsManager over AdsService) and the mini-game dialogs' focus block.
public class GameJoinsTests
{
    // An ad client with an ad always ready; it counts what it shows.
    class ReadyAdClient : IAdClient
    {
        /// <summary>
        /// The assertions read these counters. Each Show method increments its counter and then
        /// invokes the callback at once, so the result is known as soon as the AdsManager call
        /// returns.
        /// </summary>
        public int Interstitials, RewardVideos;
        public string AdProvider => "test";
        public void SetGdpr(bool isOpen) { }
        public void ShowBanner(BannerPosition bannerPosition) { }
        public void HideBanner() { }
        public void FetchInterstitial() { }
        public bool IsInterstitialAvailable() => true;
        public void ShowInterstitial(Action<InterstitialStatus> callback) { Interstitials++; callback?.Invoke(InterstitialStatus.Close); }
        public void FetchRewardVideo() { }
        public bool IsRewardVideoAvailable() => true;
        public void ShowRewardVideo(Action<RewardVideoStatus> callback) { RewardVideos++; callback?.Invoke(RewardVideoStatus.Successed); }
#pragma warning disable CS0067
        public event Action OnSdkInitalized;
        public event Action<string> OnBannerOpened, OnBannerClicked, OnBannerHided;
        public event Action<string> OnInterstitialOpened, OnInterstitialLoaded, OnInterstitialClicked, OnInterstitialClosed;
        public event Action<string, string> OnInterstitialLoadFailed, OnRewardVideoLoadFailed;
        public event Action<string> OnRewardVideoOpened, OnRewardVideoLoaded, OnRewardVideoClicked, OnRewardVideoClosed, OnRewardVideoReceivedReward;
#pragma warning restore CS0067
    }

    [Fact]
    public void InterstitialWaitsForTheCoolDownAndNeverShowsWithNoAds()
    {
        EngineHost.Reset();
        var client = new ReadyAdClient();
        AdsService.Init(client);
        var events = Singleton<EventDataMgr>.Instance;
        // IsNoAds lives on a shared singleton. Its value is saved here and restored in finally, so
        // other facts see it unchanged.
        bool noAds = events.IsNoAds;
        try
        {
            events.IsNoAds = false;
            // Clearing the cool-down first means earlier facts cannot block the first
            // interstitial.
            AdsManager.ClearAdCDNow();
            AdsManager.ShowInterstitial(AdTags.onPassLv.ToString());
            Assert.Equal(1, client.Interstitials);

            // Too soon: the app-focus interstitial right after it is refused.
            AdsManager.ShowInterstitial(AdTags.onAppFocus.ToString());
            Assert.Equal(1, client.Interstitials);
            Assert.True(AdsManager.GetLeftNextAdTime() > 0f);

            // Stepping one second past the remaining wait brings the remaining time to exactly
            // zero. After that, the next pass-level interstitial is let through.
            EngineHost.Step(AdsManager.GetLeftNextAdTime() + 1f);
            Assert.Equal(0f, AdsManager.GetLeftNextAdTime());
            AdsManager.ShowInterstitial(AdTags.onPassLv.ToString());
            Assert.Equal(2, client.Interstitials);

            // A watched reward video restarts the cool-down too.
            AdsManager.ClearAdCDNow();
            RewardVideoStatus got = RewardVideoStatus.NotReady;
            Assert.True(AdsManager.IsRewardVideoAvailable(AdTags.rewardForShuffle.ToString()));
            AdsManager.ShowRewardVideo(AdTags.rewardForShuffle.ToString(), s => got = s);
            Assert.Equal(RewardVideoStatus.Successed, got);
            // The count stays at 2 even though the cool-down was cleared before the video. That is
            // the only check here that the video started a new wait.
            AdsManager.ShowInterstitial(AdTags.onAppFocus.ToString());
            Assert.Equal(2, client.Interstitials);

            // No-ads bought: never, even with the cool-down cleared.
            events.IsNoAds = true;
            AdsManager.ClearAdCDNow();
            AdsManager.ShowInterstitial(AdTags.onPassLv.ToString());
            Assert.Equal(2, client.Interstitials);
        }
        finally
        {
            events.IsNoAds = noAds;
            AdsManager.ClearAdCDNow();
            // Re-initialising AdsService with a client of the game's own type keeps the counting
            // fake out of later facts.
            AdsService.Init(new AdClientMopub(false));
        }
    }

    [Fact]
    public void MiniGameDialogsLeaveTheFocusBlockBalancedAfterEntering()
    {
        EngineHost.Reset();
        // As GameViewMgr.PopupDialogByDef: RunAnimationOnEnter, then DialogAnim.Enter, whose scale
        // tween ends in OnEnterAnimationOver.
        var go = new GameObject("MinigameQuitDialog");
        var quit = go.AddComponent<MiniGameQuitDialog>();
        var anim = go.AddComponent<DialogAnim>();
        anim.rect = go.AddComponent<RectTransform>();
        anim.animType = DialogAnim.AnimType.ScaleOnly;
        quit.RunAnimationOnEnter();
        anim.Enter();
        // Right after entering, the dialog is not focused. Its block count only returns to zero
        // once the scale tween has run, within the 30 frames stepped below.
        Assert.False(quit.IsFocused);
        EngineHost.StepFrames(30);
        Assert.Equal(0, quit.FocusBlolkCount);
        // A dialog popped on top blocks it again.
        quit.AddFocusBlock();
        Assert.False(quit.IsFocused);

        // This dialog has no DialogAnim, so nothing would end its enter animation.
        // OnEnterAnimationOver is called by hand to release the block that RunAnimationOnEnter
        // added.
        var entrance = new GameObject("MiniGameEntranceDialog").AddComponent<MiniGameEntranceDialog>();
        entrance.RunAnimationOnEnter();
        entrance.OnEnterAnimationOver();
        Assert.Equal(0, entrance.FocusBlolkCount);
        entrance.AddFocusBlock();
        Assert.False(entrance.IsFocused);
        EngineHost.Reset();
    }
}
