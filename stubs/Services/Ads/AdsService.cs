// Stand-in for the SelbeRix ad service: no ad network here. It hands every call on to the IAdClient
// given to Init; before Init nothing is available and a reward video answers NotReady.
using System;
using SelbeRix.App;
using UnityEngine;

namespace SelbeRix.Ads
{
    public static class AdsService
    {
        private static IAdClient s_client;
        private static AdsGDPRObserver s_gdprObserver;

        public static void Init(IAdClient client)
        {
            s_client = client;
            // Consent changes reach the client through the observer (registered once).
            if (s_gdprObserver == null)
            {
                s_gdprObserver = new AdsGDPRObserver();
                AppService.AddGdprObserver(s_gdprObserver);
            }
        }

        public static void FetchInterstitial()
        {
            if (s_client != null)
            {
                s_client.FetchInterstitial();
            }
        }

        public static void FetchRewardVideo()
        {
            if (s_client != null)
            {
                s_client.FetchRewardVideo();
            }
        }

        public static void GDPR(bool isOpen)
        {
            if (s_client != null)
            {
                s_client.SetGdpr(isOpen);
            }
        }

        public static bool IsInterstitialAvailable(string tag)
        {
            return s_client != null && s_client.IsInterstitialAvailable();
        }

        public static bool IsRewardVideoAvailable(string tag)
        {
            return s_client != null && s_client.IsRewardVideoAvailable();
        }

        public static void ShowInterstitial(string tag)
        {
            if (s_client == null)
            {
                return;
            }
            s_client.ShowInterstitial(status => Debug.Log("[Ads] interstitial " + tag + ": " + status));
        }

        public static void ShowRewardVideo(string tag, Action<RewardVideoStatus> callback)
        {
            if (s_client == null)
            {
                if (callback != null)
                {
                    callback(RewardVideoStatus.NotReady);
                }
                return;
            }
            s_client.ShowRewardVideo(status =>
            {
                Debug.Log("[Ads] reward video " + tag + ": " + status);
                if (callback != null)
                {
                    callback(status);
                }
            });
        }
    }
}
