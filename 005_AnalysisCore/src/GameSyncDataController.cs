/*
 * Keeps the player's top level in step with data stored on their Facebook account. The base
 * controller gets the fields of interest here, compares local and server values through
 * CompareFieldData, and writes server values back through UpdateLocalArchiveData. SyncData uploads
 * the local top level when EventDataMgr marks it as changed.
 */
using UnityEngine;
using SelbeRix.Facebook;
using SelbeRix.Common;
using SelbeRix.Utils;
using System.Collections.Generic;
using System;

public class GameSyncDataController : HiSyncDataController
{

    public const string topLevelKey = "topLevel";

    public GameSyncDataController()
    {
    }

    /// <summary>
    /// Copies a parsable "topLevel" value into LevelDataMgr. A non-integer value is logged and
    /// leaves the level unchanged. "onAfterUpdateLocalData" is sent after the loop in every case.
    /// </summary>
    public override void UpdateLocalArchiveData(Dictionary<string, string> data)
    {
        foreach (var item in data)
        {
            if (item.Key == topLevelKey)
            {
                int tempValue = 1;
                try
                {
                    tempValue = int.Parse(item.Value);
                    Singleton<LevelDataMgr>.Instance.TopLevelID = int.Parse(item.Value);
                }
                catch (Exception e)
                {
                    Debugger.LogDError("exception in UpdateLocalArchiveData: " + e);
                }

            }
        }
        MessageEventMgr.Instance.SendNotification("onAfterUpdateLocalData", null);
    }

    static System.Action<bool> afterSetServerDataCallback;
    public override System.Action<bool> GetCallBackAfterSetServerData()
    {
        return afterSetServerDataCallback;
    }

    public override List<string> GetInerestingFields()
    {
        var list = new List<string>();
        list.Add(topLevelKey);
        return list;
    }

    /// <summary>
    /// Returns -1 when the local top level is higher, 1 when the server's is higher and 0 when they
    /// are equal. It also logs "fb_conn_end" with the server-minus-local gap: server 12 against
    /// local 10 sends LEVEL "2" and returns 1. serverVal must be an integer string, since int.Parse
    /// throws otherwise.
    /// </summary>
    public override int CompareFieldData(string field, string serverVal)
    {
        if (field == topLevelKey)
        {
            var levelFromSer = int.Parse(serverVal);

            //data gta
            var gtaParams = new Dictionary<ParamKey, string>();
            gtaParams.Add(ParamKey.SUCCESS, FacebookService.IsLoggedIn() ? "success" : "failed");
            gtaParams.Add(ParamKey.LEVEL, (levelFromSer - Singleton<LevelDataMgr>.Instance.TopLevelID).ToString());
            SelbeRix.Utils.Debugger.LogDWarning("Game Gta Data upload CompareFieldData");
            GameApp.Instance.gtaService.LogEvent("fb_conn_end", gtaParams);
            return Singleton<LevelDataMgr>.Instance.TopLevelID > levelFromSer ? -1 : Singleton<LevelDataMgr>.Instance.TopLevelID < levelFromSer ? 1 : 0;
        }
        return 0;
    }

    /// <summary>
    /// Uploads only when the player is logged in and IsTopLevelNeedSynced is set. The flag clears
    /// only in a successful callback, so a failed upload is tried again on a later call.
    /// </summary>
    public void SyncData()
    {
        if (FacebookService.IsLoggedIn())
        {
            Dictionary<string, int> dataDict = new Dictionary<string, int>();
            if (Singleton<EventDataMgr>.Instance.IsTopLevelNeedSynced)
            {
                dataDict.Add(topLevelKey, Singleton<LevelDataMgr>.Instance.TopLevelID);
            }

            if (dataDict.Count > 0)
            {
                var fbid = FacebookService.GetUserId();
                FacebookService.SetUserFBDataLarge(fbid,
                    dataDict
                    , (bool result) =>
                {
                    if (result)
                    {
                        Singleton<EventDataMgr>.Instance.IsTopLevelNeedSynced = false;
                    }
                });
            }
        }

    }

    /// <summary>
    /// Any field other than topLevelKey yields an empty string.
    /// </summary>
    public override string GetLocalDataByField(string filed)
    {
        if (filed == topLevelKey)
        {
            return Singleton<LevelDataMgr>.Instance.TopLevelID.ToString();
        }
        return string.Empty;
    }

    public override string GetUserIdInEditor()
    {
        return "100000000000000";
    }
}
