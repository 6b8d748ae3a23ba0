namespace SelbeRix.Common
{
    /// <summary>Device identity and facts, as a platform's device service offers them.</summary>
    public interface IDeviceService
    {
        string DeviceId { get; }
        string DeviceUuid { get; }
        string GoogleAdId { get; }
        /// <summary>1 phone, 2 tablet.</summary>
        int DeviceType { get; }
        string CountryCode { get; }
        int ElapsedRealtime { get; }
        bool IsTestDevice { get; }
        void SetDeviceTest();
        string DeviceModel { get; }
        int DeviceModelClass { get; }
        string OSVersion { get; }
        /// <summary>Seconds since the first install.</summary>
        int TimeToFirstInstall { get; }
        /// <summary>Seconds since the last update.</summary>
        int TimeToLastUpdate { get; }
    }
}
