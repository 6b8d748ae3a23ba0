/*
 * Declares RateHelper, an empty class with no members.
 */
using UnityEngine;
using SelbeRix.Platforms;
using SelbeRix.Common;
using SelbeRix.App;
using SelbeRix.Analytics;
using SelbeRix.Ads;

public class RateHelper{
}
