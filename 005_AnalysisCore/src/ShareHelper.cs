/*
 * Declares ShareHelper, an empty class with no members.
 */
using UnityEngine;
using SelbeRix.App;
using SelbeRix.Common;
using SelbeRix.Platforms;

public class ShareHelper {
}
