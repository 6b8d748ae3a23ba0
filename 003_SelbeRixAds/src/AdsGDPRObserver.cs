/*
 * Re-reads the app's GDPR open flag whenever notified and passes it to the ad service.
 */
using SelbeRix.Common;
using SelbeRix.Analytics;

namespace SelbeRix.Ads
{
    public class AdsGDPRObserver : IGDPRObserver
    {
        public void OnStateChanged ()
        {
            // The flag is read on each notification, so the latest state is always sent.
            AdsService.GDPR (App.AppService.IsGdprOpen ());
        }
    }
}
