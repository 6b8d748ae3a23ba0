// Stand-in for the MoPub ad client: no ad network here. Nothing ever loads, so nothing is available,
// and every show answers NotReady.
using System;
using UnityEngine;

namespace SelbeRix.Ads
{
    public class AdClientMopub : IAdClient
    {
        private bool _isGdprOpen;

        public AdClientMopub(bool isGdprOpen)
        {
            _isGdprOpen = isGdprOpen;
        }

        public string AdProvider
        {
            get { return "MoPub"; }
        }

        public void SetGdpr(bool isOpen)
        {
            _isGdprOpen = isOpen;
            Debug.Log("[Ads] gdpr open: " + isOpen);
        }

        public void ShowBanner(BannerPosition bannerPosition)
        {
        }

        public void HideBanner()
        {
        }

        public void FetchInterstitial()
        {
            Debug.Log("[Ads] fetch interstitial: no ad network");
        }

        public bool IsInterstitialAvailable()
        {
            return false;
        }

        public void ShowInterstitial(Action<InterstitialStatus> callback)
        {
            if (callback != null)
            {
                callback(InterstitialStatus.NotReady);
            }
        }

        public void FetchRewardVideo()
        {
            Debug.Log("[Ads] fetch reward video: no ad network");
        }

        public bool IsRewardVideoAvailable()
        {
            return false;
        }

        public void ShowRewardVideo(Action<RewardVideoStatus> callback)
        {
            if (callback != null)
            {
                callback(RewardVideoStatus.NotReady);
            }
        }

        // Never raised: no ad network loads or shows anything.
        public event Action OnSdkInitalized;
        public event Action<string> OnBannerOpened;
        public event Action<string> OnBannerClicked;
        public event Action<string> OnBannerHided;
        public event Action<string> OnInterstitialOpened;
        public event Action<string> OnInterstitialLoaded;
        public event Action<string, string> OnInterstitialLoadFailed;
        public event Action<string> OnInterstitialClicked;
        public event Action<string> OnInterstitialClosed;
        public event Action<string> OnRewardVideoOpened;
        public event Action<string> OnRewardVideoLoaded;
        public event Action<string, string> OnRewardVideoLoadFailed;
        public event Action<string> OnRewardVideoClicked;
        public event Action<string> OnRewardVideoClosed;
        public event Action<string> OnRewardVideoReceivedReward;
    }
}
