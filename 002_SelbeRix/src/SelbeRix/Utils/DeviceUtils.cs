/*
 * Keeps one cached DeviceInfo, filled on the first read of deviceInfo from three DataStorage keys.
 * Callers change its fields in place and then call SaveDeviceInfo to write them back. Missing keys
 * read as empty ids and a false test flag.
 */
namespace SelbeRix.Utils
{
    /// <summary>The stored identity of this device.</summary>
    public class DeviceInfo
    {
        public string DeviceId;
        public string GoogleAdId;
        public bool IsTestDevice;
    }

    /// <summary>
    /// Holds the device record, read once from DataStorage (category "device_info") and written
    /// back by SaveDeviceInfo.
    /// </summary>
    public static class DeviceUtils
    {
        private const string CATEG_DEVICE = "device_info";

        private static DeviceInfo info;

        public static DeviceInfo deviceInfo
        {
            get
            {
                // The record is read from DataStorage only once; later reads return the same
                // instance, so in-place changes are visible everywhere before they are saved.
                if (info == null)
                {
                    info = new DeviceInfo();
                    info.DeviceId = DataStorage.GetString(CATEG_DEVICE, "DeviceId", "");
                    info.GoogleAdId = DataStorage.GetString(CATEG_DEVICE, "GoogleAdId", "");
                    // Only a stored "1" counts as a test device; a missing or non-numeric value
                    // falls back to 0 and reads as false.
                    info.IsTestDevice = DataStorage.GetInt(CATEG_DEVICE, "IsTestDevice", 0) == 1;
                }
                return info;
            }
        }

        public static void SaveDeviceInfo()
        {
            // The first two writes pass flush false and the last passes true, so the file is
            // written once with all three values in it.
            DataStorage.SetString(CATEG_DEVICE, "DeviceId", deviceInfo.DeviceId, false);
            DataStorage.SetString(CATEG_DEVICE, "GoogleAdId", deviceInfo.GoogleAdId, false);
            DataStorage.SetString(CATEG_DEVICE, "IsTestDevice", deviceInfo.IsTestDevice ? "1" : "0", true);
        }
    }
}
