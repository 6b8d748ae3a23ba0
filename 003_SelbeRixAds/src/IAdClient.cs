using System;
using SelbeRix.Analytics;

namespace SelbeRix.Ads
{
    /// <summary>
    /// Lifecycle states shared by banner, interstitial and reward video listeners.
    /// </summary>
    public enum AdsLisenerState
    {
        Loaded,
        LoadFailed,
        Opened,
        Clicked,
        Closed
    }

    /// <summary>
    /// Banner position.
    /// </summary>
    public enum BannerPosition
    {
        Bottom,
        Top,
    }

    /// <summary>
    /// Interstitial status.
    /// </summary>
    public enum InterstitialStatus
    {
        /// <summary>
        /// Close interstitial.
        /// </summary>
        Close,
        /// <summary>
        /// Failed to play interstitial.
        /// </summary>
        Failed,
        /// <summary>
        /// Interstitial not ready.
        /// </summary>
        NotReady,
    }

    /// <summary>
    /// Reward video status.
    /// </summary>
    public enum RewardVideoStatus
    {
        /// <summary>
        /// Callback after play reward video successed.
        /// </summary>
        Successed,
        /// <summary>
        /// Callback after play reward video failed.
        /// </summary>
        Failed,
        /// <summary>
        /// Reward video not ready.
        /// </summary>
        NotReady,
    }

    /// <summary>
    /// Supplies the tags used to label successful interstitial and reward video plays.
    /// </summary>
    public interface IAdDelegate
    {
        /// <summary>
        /// The tags for interstitial of success play. e.g. TitleScene, Level-1.
        /// </summary>
        string[] InterstitialTags { get; }
        /// <summary>
        /// The tags for reward video of success play. e.g. Coin, Heart.
        /// </summary>
        string[] RewardVideoTags { get; }
    }

    /// <summary>
    /// Contract each ad provider implements; callers should check availability before showing and
    /// fetch again after a show.
    /// </summary>
    public interface IAdClient
    {
        /// <summary>
        /// Gets the name of the Ad provider.
        /// </summary>
        /// <value>The name of the Ad provider.</value>
        string AdProvider { get; }

        /// <summary>
        /// Set the GDPR.
        /// </summary>
        void SetGdpr(bool isOpen);

        /// <summary>
        /// Shows the banner with the specified position.
        /// </summary>
        /// <param name="bannerPosition">Banner position.</param>
        void ShowBanner(BannerPosition bannerPosition);

        /// <summary>
        /// Hides the banner.
        /// </summary>
        void HideBanner();

        /// <summary>
        /// Fetchs the interstitial.
        /// </summary>
        void FetchInterstitial();

        /// <summary>
        /// Tell the interstitial is available.
        /// </summary>
        /// <returns><c>true</c>, if there's a interstitial available. <c>false</c> otherwise.</returns>
        bool IsInterstitialAvailable();

        /// <summary>
        /// Show the interstitial.
        /// </summary>
        void ShowInterstitial(Action<InterstitialStatus> callback);

        /// <summary>
        /// Raised once the provider SDK has finished initializing; fetching before this may not
        /// load anything.
        /// </summary>
        event Action OnSdkInitalized;
        event Action<string> OnBannerOpened;
        event Action<string> OnBannerClicked;
        event Action<string> OnBannerHided;

        event Action<string> OnInterstitialOpened;
        event Action<string> OnInterstitialLoaded;
        /// <summary>
        /// Carries two strings, where the other interstitial events carry one, so a load failure
        /// can report its reason alongside the first value.
        /// </summary>
        event Action<string, string> OnInterstitialLoadFailed;
        event Action<string> OnInterstitialClicked;
        /// <summary>
        /// A closed interstitial is used up, so fetch another before the next show.
        /// </summary>
        event Action<string> OnInterstitialClosed;

        event Action<string> OnRewardVideoOpened;
        event Action<string> OnRewardVideoLoaded;
        event Action<string, string> OnRewardVideoLoadFailed;
        event Action<string> OnRewardVideoClicked;
        event Action<string> OnRewardVideoClosed;
        /// <summary>
        /// Raised separately from closing; only this event confirms the player earned the reward.
        /// </summary>
        event Action<string> OnRewardVideoReceivedReward;

        /// <summary>
        /// Fetchs the reward video.
        /// </summary>
        void FetchRewardVideo();

        /// <summary>
        /// Tell the reward video is available.
        /// </summary>
        /// <returns><c>true</c> if there's a reward video available; otherwise, <c>false</c>.</returns>
        bool IsRewardVideoAvailable();

        /// <summary>
        /// Show the reward video.
        /// </summary>
        /// <param name="callback">Callback.</param>
        void ShowRewardVideo(Action<RewardVideoStatus> callback);
    }
}
