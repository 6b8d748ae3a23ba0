/*
 * Shared types for an ad bridge: banner position and size enums, a settings bridge interface, a
 * native ad kind enum, and callback delegates for four ad formats. Each format has two public
 * callbacks, one taking no argument and one taking an error string. Each also has two internal
 * External variants that take an int uniqueId first.
 */
namespace AudienceNetwork
{
	public enum AdPosition
	{
		CUSTOM,
		TOP,
		BOTTOM
	}

	public enum AdSize
	{
		BANNER_HEIGHT_50,
		BANNER_HEIGHT_90,
		RECTANGLE_HEIGHT_250
	}

	/// <summary>
	/// Internal settings hooks: one registers a device ID for testing, the other sets a URL prefix.
	/// </summary>
	internal interface IAdSettingsBridge
	{
		void addTestDevice(string deviceID);
		void setUrlPrefix(string urlPrefix);
	}

	internal enum NativeAdType
	{
		NativeAd,
		NativeBannerAd
	}

	public delegate void FBAdViewBridgeCallback();
	public delegate void FBAdViewBridgeErrorCallback(string error);
	/// <summary>
	/// In the External variants the int uniqueId comes first, ahead of any error string, which the
	/// public forms do not take.
	/// </summary>
	internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
	internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
	public delegate void FBInterstitialAdBridgeCallback();
	public delegate void FBInterstitialAdBridgeErrorCallback(string error);
	internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
	internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
	public delegate void FBNativeAdBridgeCallback();
	public delegate void FBNativeAdBridgeErrorCallback(string error);
	internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
	internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
	public delegate void FBRewardedVideoAdBridgeCallback();
	public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);
	internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);
	internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);
}
