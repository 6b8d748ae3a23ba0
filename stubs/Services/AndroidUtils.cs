// Stand-in for the SDK's Android bridge (JNI calls into the device). There is no device here: no
// hardware or advertising id, the system's region for the country, the process's uptime, and the
// program file's times as the install and update times.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace SelbeRix.Utils
{
    public static class AndroidUtils
    {
        /// <summary>What the bridge reports as the advertising id; none here (a test may set one).</summary>
        public static string AdvertisingId = "";

        public static string GetDeviceId()
        {
            return "";
        }

        public static string GetGoogleAdvertiseID()
        {
            return AdvertisingId;
        }

        public static string GetCountryCode()
        {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName;
        }

        /// <summary>Milliseconds of uptime (the process's here).</summary>
        public static int GetElapsedRealtime()
        {
            return (int)(DateTime.Now - Process.GetCurrentProcess().StartTime).TotalMilliseconds;
        }

        /// <summary>Install time, ms since 1970 UTC.</summary>
        public static long GetFirstInstalltime()
        {
            return new DateTimeOffset(File.GetCreationTimeUtc(typeof(AndroidUtils).Assembly.Location)).ToUnixTimeMilliseconds();
        }

        /// <summary>Last update time, ms since 1970 UTC.</summary>
        public static long GetLastUpdatetime()
        {
            return new DateTimeOffset(File.GetLastWriteTimeUtc(typeof(AndroidUtils).Assembly.Location)).ToUnixTimeMilliseconds();
        }
    }
}
