namespace SelbeRix.Utils
{
    /// <summary>Distribution channels; numbered from 1 (GameLaunch picks its launch image by value - 1).</summary>
    public enum DistChannel
    {
        Channel1 = 1,
        Channel2 = 2,
        Channel3 = 3,
    }

    /// <summary>
    /// Build constants. These are a release build's: no debug cheats, saves encrypted.
    /// </summary>
    public static class BuildSettings
    {
        public static readonly bool IsDebug = false;

        public static readonly DistChannel DistChannels = DistChannel.Channel1;
    }
}
