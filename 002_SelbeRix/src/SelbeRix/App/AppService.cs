using System.Collections.Generic;
using SelbeRix.Common;
using SelbeRix.Utils;

namespace SelbeRix.App
{
    /// <summary>
    /// App-wide settings: the category of the server parameters, and the player's consent (GDPR)
    /// state, kept in DataStorage. Every change of the consent state is told to the registered
    /// IGDPRObservers (the ad service and attribution register theirs when they start).
    /// </summary>
    public static class AppService
    {
        /// <summary>DataStorage category of the parameters fetched from the server.</summary>
        public const string CATEG_APPPARAMS = "app_params";

        private const string CATEG_GDPR = "app_gdpr";
        private const string KEY_GDPR_OPEN = "gdpr_open";
        private const string KEY_USER_SET = "user_set";

        private static readonly List<IGDPRObserver> gdprObservers = new List<IGDPRObserver>();

        public static void AddGdprObserver(IGDPRObserver observer)
        {
            gdprObservers.Add(observer);
        }

        /// <summary>True while data collection is refused (consent withdrawn).</summary>
        public static bool IsGdprOpen()
        {
            return DataStorage.GetInt(CATEG_GDPR, KEY_GDPR_OPEN, 0) == 1;
        }

        /// <summary>True once the player has made a choice.</summary>
        public static bool IsUserSetGdpr()
        {
            return DataStorage.GetInt(CATEG_GDPR, KEY_USER_SET, 0) == 1;
        }

        /// <summary>Stores the state; if it changed, tells every observer.</summary>
        public static void SetGdprOpen(bool isOpen, bool userSet)
        {
            if (isOpen == IsGdprOpen() && userSet == IsUserSetGdpr())
                return;
            DataStorage.SetString(CATEG_GDPR, KEY_GDPR_OPEN, isOpen ? "1" : "0", false);
            DataStorage.SetString(CATEG_GDPR, KEY_USER_SET, userSet ? "1" : "0", true);
            foreach (IGDPRObserver observer in gdprObservers.ToArray())
                observer.OnStateChanged();
        }
    }
}
