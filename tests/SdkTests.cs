/*
 * Each test gets its own instance, so the constructor points the persistent data path at a new
 * temporary folder and reloads DataStorage before the test runs. The storage test writes a record,
 * reloads it, and checks both the read-back and whether the file holds plain text. The device-id
 * test relies on the chosen id being saved through DataStorage. The consent test reads the console
 * output of the ad client and the attribution service.
 */
using System;
using System.IO;
using System.Linq;
using SelbeRix.Ads;
using SelbeRix.Analytics.GTA;
using SelbeRix.App;
using SelbeRix.Device.Android;
using SelbeRix.Utils;
using SelbeRix.Utils.SimpleJSON;
using Xunit;

// The SelbeRix SDK's own classes: DataStorage, SimpleJSON, DeviceService's id chain, consent changes.
public class SdkTests
{
    private readonly string dir;

    public SdkTests()
    {
        // The "N" format gives 32 hex digits with no hyphens, so every test instance has a folder
        // name of its own.
        dir = Path.Combine(Path.GetTempPath(), "sdk-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        DataStorage.SetEncrypt(false); // a new start on the fresh folder
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DataStorageKeepsValuesAcrossANewStart(bool encrypt)
    {
        DataStorage.SetEncrypt(encrypt);
        DataStorage.SetString("level_data", "data", "{\"topLevel\":42}", true);
        DataStorage.SetEncrypt(encrypt); // as the game does at every start: the file is read again

        Assert.Equal("{\"topLevel\":42}", DataStorage.GetString("level_data", "data", "{}"));
        // Categories and keys never written return the default passed in, whether it is a string,
        // null or an int.
        Assert.Equal("{}", DataStorage.GetString("item_data", "data", "{}"));
        Assert.Null(DataStorage.GetString(AppService.CATEG_APPPARAMS, "gdpr_privacy_url", null));
        Assert.Equal(1, DataStorage.GetInt("apprecorder", "Level", 1));
        // Any file in the folder holding the plain text "topLevel" shows the record was written
        // unencrypted.
        bool plain = Directory.GetFiles(dir).Any(f => File.ReadAllText(f).Contains("topLevel"));
        Assert.Equal(!encrypt, plain);
    }

    [Fact]
    public void SimpleJsonReadsNestedDataAndAnswersMissingKeys()
    {
        JSONNode node = JSONNode.Parse("{\"response\":{\"u1\":{\"topLevel\":\"12\"}},"
            + "\"actions\":[{\"action\":\"coin\",\"value\":1000},{\"action\":\"noads\"}]}", true);

        Assert.Equal("u1", node["response"].Keys.Single());
        Assert.Equal("12", node["response"]["u1"]["topLevel"].Value);
        Assert.Equal(2, node["actions"].Count);
        Assert.Equal(1000, node["actions"][0]["value"].AsInt);
        Assert.Equal("\"noads\"", node["actions"][1]["action"].ToString());
        Assert.True(node["actions"][1]["value"] == null);
        Assert.Equal(0, node["actions"][1]["value"].AsInt);
        Assert.Equal("", node["missing"]["a"]["b"].Value);
        // Input that ends mid-object parses to null rather than to a partial node.
        Assert.Null(JSONNode.Parse("{\"response\":", true));
        Assert.Equal(2, JsonUtils.GetJsonArray("[{\"action\":\"coin\",\"value\":1000},{\"action\":\"noads\"}]").Count);
    }

    [Fact]
    public void DeviceIdFallsBackToAdvertisingIdThenRandomAndIsKept()
    {
        var device = new DeviceService();
        try
        {
            DeviceUtils.deviceInfo.DeviceId = "";
            AndroidUtils.AdvertisingId = "38400000-8cf0-11bd-b23e-10b96e40000d";
            // The hyphens of the advertising id are dropped and "S" is put in front, so
            // "38400000-8cf0-…" becomes "S38400000…".
            Assert.Equal("S384000008cf011bdb23e10b96e40000d", device.DeviceId);

            DeviceUtils.deviceInfo.DeviceId = "";
            AndroidUtils.AdvertisingId = "0000-0000";
            string id = device.DeviceId;
            // For this advertising id the fallback is a random 32-digit lowercase hex id.
            Assert.Matches("^[0-9a-f]{32}$", id);

            // Once an id is chosen it stays, even when another advertising id turns up.
            AndroidUtils.AdvertisingId = "cafe";
            Assert.Equal(id, device.DeviceId);
            DataStorage.SetEncrypt(false); // a new start reads the saved record
            Assert.Equal(id, DataStorage.GetString("device_info", "DeviceId", ""));
        }
        finally
        {
            // AdvertisingId is static, so it is cleared for the tests that follow.
            AndroidUtils.AdvertisingId = "";
        }
    }

    [Fact]
    public void ConsentChangeReachesAdsAndAttribution()
    {
        AdsService.Init(new AdClientMopub(false));
        GameAnalytics.Init(new GTAService(), null);
        string log = GameWorld.Capture(() => AppService.SetGdprOpen(true, true));

        Assert.True(AppService.IsGdprOpen() && AppService.IsUserSetGdpr());
        Assert.Contains("gdpr open: True", log.ToString());          // AdsGDPRObserver -> AdsService -> client
        Assert.Contains("adjust_gdpr_forget_me", log.ToString());    // GTAObserver -> GTAAdjustService
    }
}
