// Stand-ins for the SelbeRix app services: no server, web view, store page or native dialog here.
using System;
using UnityEngine;

namespace SelbeRix.App
{
    /// <summary>
    /// Server parameters: no server here, so the values under AppService.CATEG_APPPARAMS stay what
    /// DataStorage holds.
    /// </summary>
    public static class ApiUtils
    {
        public static void RequestParams()
        {
            Debug.Log("[App] request params: no server here");
        }
    }

    /// <summary>
    /// The support web view: never shown here.
    /// </summary>
    public static class SupportService
    {
        public static bool IsShown()
        {
            return false;
        }
    }

    /// <summary>
    /// The store's rating page: only logged here.
    /// </summary>
    public static class RateReview
    {
        public static void RateApp()
        {
            Debug.Log("[App] rate app");
        }
    }

    /// <summary>
    /// The native alert dialog: logs its text and answers at once with its button.
    /// </summary>
    public static class NativeAlertDialog
    {
        public static void OpenAlertDialog(string title, string message, string button, Action<string> onClose)
        {
            Debug.Log("[Alert] " + title + ": " + message + " [" + button + "]");
            if (onClose != null)
            {
                onClose(button);
            }
        }
    }
}
