/*
 * Observes GDPR state changes and calls GTAAdjustService.GdprForgetMe when AppService reports GDPR
 * open and set by the user.
 */
using System.Security;
using System.Security.Cryptography;

using UnityEngine;

using SelbeRix.Common;
using SelbeRix.Utils;
using SelbeRix.App;

using SelbeRix.Analytics.Adjust;
using SelbeRix.Analytics.Facebook;

namespace SelbeRix.Analytics.GTA {
	public class GTAObserver : IGDPRObserver	
	{
		/// <summary>
		/// No guard tracks earlier calls, so GdprForgetMe runs again on every change while both
		/// checks hold.
		/// </summary>
		public void OnStateChanged() {
			if (AppService.IsGdprOpen() && AppService.IsUserSetGdpr()) {
				GTAAdjustService.GdprForgetMe ();
			}
		}
	}
}
