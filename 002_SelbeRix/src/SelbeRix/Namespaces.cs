// Namespaces that the code names only in `using` lines, with no type of them in use. An empty
// declaration is enough for a `using` to compile.
// SelbeRix.Analytics.GameAnalytics shares its full name with nothing: the GameAnalytics facade is a
// global class, which global files find before any imported namespace.
namespace SelbeRix { }
namespace SelbeRix.UI { }
namespace SelbeRix.Platforms { }
namespace SelbeRix.IAPWrapper { }
namespace SelbeRix.External { }
namespace SelbeRix.WebView { }
namespace SelbeRix.Analytics.GameAnalytics { }
namespace ItemDataStructure { }
namespace UI.Particles { }
namespace HiWordViewHexaSDK { }
namespace Facebook.Unity { }
