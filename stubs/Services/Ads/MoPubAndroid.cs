// Stand-in for the MoPub Android plugin: no ad network here; consent calls are only logged.
using UnityEngine;

public static class MoPubAndroid
{
    public static class PartnerApi
    {
        public static void RevokeConsent()
        {
            Debug.Log("[MoPub] revoke consent");
        }

        public static void GrantConsent()
        {
            Debug.Log("[MoPub] grant consent");
        }
    }
}
