// Stand-in for the SelbeRix billing service: no store here. It lists the shop's products but no
// purchase ever completes; only a caller's own call to the IIAPDelegate credits one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRix.IAP
{
    public static class IAPService
    {
        // The product keys of the shop (the keys of Resources/Data/dict_shop_item).
        private static readonly string[] s_iapKeys =
        {
            "pkg_once_1", "pkg_once_2", "pkg_once_3", "pkg_once_4", "pkg_noads",
            "pkg_coin_1", "pkg_coin_2", "pkg_coin_3", "pkg_coin_4", "pkg_coin_5", "pkg_coin_6"
        };

        private static IIAPDelegate s_delegate;

        public static void Init(bool isEnable, IIAPDelegate iapDelegate)
        {
            s_delegate = iapDelegate;
        }

        /// <summary>
        /// A new list on each call, one entry per product.
        /// </summary>
        public static List<IAPInfoResource> GetIAPInfoResource()
        {
            List<IAPInfoResource> list = new List<IAPInfoResource>();
            foreach (string key in s_iapKeys)
            {
                list.Add(new IAPInfoResource { iap_key = key });
            }
            return list;
        }

        /// <summary>
        /// No store, so no price is known.
        /// </summary>
        public static string GetIAPLocalizedPrice(string iapKey)
        {
            return string.Empty;
        }

        public static bool IsPurchaseBusying()
        {
            return false;
        }
    }

    /// <summary>
    /// Receives the store's answers; only the store (here: nobody but a test) calls it.
    /// </summary>
    public interface IIAPDelegate
    {
        void OnPurchaseArrived(string iapKey);
        void OnQueryInventoryBegin();
        void OnQueryInventoryEnd(int purchaseCount);
        void OnRestoreArrived(RestoreData restoreData);
    }

    /// <summary>
    /// Restored purchases; the game reads none of its contents.
    /// </summary>
    public class RestoreData
    {
    }

    [Serializable]
    public class IAPInfoResource
    {
        public string iap_key;
    }
}
