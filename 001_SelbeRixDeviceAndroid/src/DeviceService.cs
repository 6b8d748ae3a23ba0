using UnityEngine;
using SelbeRix.Common;
using SelbeRix.Utils;

namespace SelbeRix.Device.Android
{
	public class DeviceService : IDeviceService
	{
		private string deviceUuid = "";
		private string countryCode = null;

		private int firstInstallTime = 0;
		private int lastUpdateTime = 0;

		public DeviceService()
		{
			Debug.Log ("[dev]:IDeviceService: Android");
		}

		/// <summary>
		/// Gets the device identifier.
		/// </summary>
		/// <value>The device identifier.</value>
		public string DeviceId {
			get {
				if (string.IsNullOrEmpty (DeviceUtils.deviceInfo.DeviceId)) {
					//优先使用IMEI号
					DeviceUtils.deviceInfo.DeviceId = CodingUtils
						.ReplaceNoneHex (AndroidUtils.GetDeviceId ());
                    // All-zero IDs count as missing. The S prefix sets IDs taken from the
                    // advertising ID apart from hardware ones.
                    if (CodingUtils.IsStringNullEmptyOrAllZero(DeviceUtils.deviceInfo.DeviceId))
                    {
                        //如果无法得到IMEI，则使用google advertiseid
                        //如果无法得到advertiseid，则生成一个便于跟踪的Id
                        string advertiseID = CodingUtils.ReplaceNoneHex(AndroidUtils.GetGoogleAdvertiseID());
                        if (!CodingUtils.IsStringNullEmptyOrAllZero(advertiseID))
                            DeviceUtils.deviceInfo.DeviceId = string.Format("S{0}", advertiseID);
                        else
                            DeviceUtils.deviceInfo.DeviceId = CodingUtils.GenerateRandomId();
                    }
                    // Saving here means the lookup chain runs only while the stored ID is empty.
                    DeviceUtils.SaveDeviceInfo ();
				}
				return DeviceUtils.deviceInfo.DeviceId;
			}
		}

		/// <summary>
        /// 获取设备的advertise id（不会保存，请使用GoogleAdId和DeviceUtils.deviceInfo.GoogleAdId）
        /// </summary>
        /// <value>The device uuid.</value>
        public string DeviceUuid {
			get {
				// This value is not cleaned to hex or saved. An empty result is fetched again on
				// every call.
				if (string.IsNullOrEmpty (deviceUuid))
					deviceUuid = AndroidUtils.GetGoogleAdvertiseID ();
				return deviceUuid;
			}
		}

        public string GoogleAdId
        {
            get
            {
                if (string.IsNullOrEmpty(DeviceUtils.deviceInfo.GoogleAdId))
                {
                    DeviceUtils.deviceInfo.GoogleAdId = CodingUtils
                        .ReplaceNoneHex(AndroidUtils.GetGoogleAdvertiseID());
                    // Only an empty value falls back to a random ID here, while DeviceId also
                    // rejects all-zero values.
                    if (string.IsNullOrEmpty(DeviceUtils.deviceInfo.GoogleAdId))
                    {
                        DeviceUtils.deviceInfo.GoogleAdId = CodingUtils.GenerateRandomId();
                    }
                    DeviceUtils.SaveDeviceInfo();
                }
                return DeviceUtils.deviceInfo.GoogleAdId;
            }
        }

        public int DeviceType
		{
			get {
                // Screen.dpi is a float, so this divides in floating point and gives inches. For
                // example, 1080 px at 440 dpi is about 2.45 in, which counts as a phone. If dpi is
                // 0, the sizes become infinite and the device counts as a tablet (2).
                float width = Screen.width / Screen.dpi;
                float height = Screen.height / Screen.dpi;
				if (width > 5f || height > 5f) {
					return 2;
				}
				return 1;
			}
		}

		/// <summary>
		/// Gets the country code.
		/// </summary>
		/// <value>The country code.</value>
		public string CountryCode
		{
			get {
				if (string.IsNullOrEmpty (countryCode))
					countryCode = AndroidUtils.GetCountryCode ();
				return countryCode;
			}
		}

		/// <summary>
		/// Gets the elapsed since boot
		/// </summary>
		/// <value>The elapsed realtime.</value>
		public int ElapsedRealtime
		{
			get {
				return AndroidUtils.GetElapsedRealtime();
			}
		}

		public bool IsTestDevice {
			get {
				return DeviceUtils.deviceInfo.IsTestDevice;
			}
		}

		public void SetDeviceTest()
		{
			// The device info is saved only when the flag changes.
			if (!DeviceUtils.deviceInfo.IsTestDevice) {
				DeviceUtils.deviceInfo.IsTestDevice = true;
				DeviceUtils.SaveDeviceInfo ();
			}
		}

		/// <summary>
		/// Returns the device model name
		/// </summary>
		public string DeviceModel {
			get{
				return SystemInfo.deviceModel;
			}
		}
		
		/// <summary>
		/// Get device model class: phone as 1, tablet as 2;
		/// </summary>
		public int DeviceModelClass {
			get{
				return DeviceType;
			}
		}
		
		/// <summary>
		/// Gets the os version.
		/// </summary>
		/// <value>The os version.</value>
		public string OSVersion {
			get {
				return SystemInfo.deviceModel+" "+SystemInfo.operatingSystem;
			}
		}
		
		/// <summary>
		/// Gets the time of install to current.
		/// </summary>
		/// <value>The time to first install.</value>
		public int TimeToFirstInstall {
			get {
				// Zero marks the value as not loaded. Milliseconds become seconds, so
				// 1,500,000,000,000 ms becomes 1,500,000,000 s.
				if (firstInstallTime == 0)
					firstInstallTime = (int)(AndroidUtils.GetFirstInstalltime () / 1000);
				return TimeUtils.GetUtcDtSec () - firstInstallTime;
			}
		}
		
		/// <summary>
		/// Time to last updated from current
		/// </summary>
		/// <value>The time to last update.</value>
		public int TimeToLastUpdate {
			get {
				if (lastUpdateTime == 0)
					lastUpdateTime = (int)(AndroidUtils.GetLastUpdatetime () / 1000);
				return TimeUtils.GetUtcDtSec () - lastUpdateTime;
			}
		}
	}
}
