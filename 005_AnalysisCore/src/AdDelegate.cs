/*
 * Supplies the interstitial and rewarded video ad slot names, taken as the member names of two
 * enums.
 */
using System;
using SelbeRix.Ads;

public class AdDelegate : IAdDelegate {

    /// <summary>
    /// 插屏广告位定义
    /// </summary>
	public string[] InterstitialTags
	{
		get{ return Enum.GetNames(typeof(AdTags)); }
	}

    /// <summary>
    /// 激励视频广告位定义
    /// </summary>
	public string[] RewardVideoTags
	{
        get { return Enum.GetNames(typeof(RewardVideoTags)); }
	}
}
