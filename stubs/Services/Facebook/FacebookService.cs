// Stand-in for the SelbeRix Facebook service: no Facebook here. Nobody is ever signed in; data calls
// answer failure.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRix.Facebook
{
    public static class FacebookService
    {
        public static void Init(Action onLoggedIn, bool autoLogin)
        {
            Debug.Log("[Facebook] init: no Facebook here");
        }

        public static bool IsLoggedIn()
        {
            return false;
        }

        public static bool IsBusying()
        {
            return false;
        }

        public static string GetUserId()
        {
            return string.Empty;
        }

        /// <summary>
        /// Answers an empty response: no data is stored for anybody.
        /// </summary>
        public static void GetUserAllFBData(string userId, Action<string> onJson)
        {
            if (onJson != null)
            {
                onJson("{}");
            }
        }

        public static void SetUserFBData(string userId, Dictionary<string, string> data, Action<bool> done)
        {
            if (done != null)
            {
                done(false);
            }
        }

        public static void SetUserFBDataLarge(string userId, Dictionary<string, int> data, Action<bool> done)
        {
            if (done != null)
            {
                done(false);
            }
        }
    }
}
