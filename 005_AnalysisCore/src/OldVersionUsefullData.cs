/*
 * Reads three stored values through DataStorage, under the recorder and key names declared below,
 * and copies any that are set into an OldVersionUsefullData object. DataTransfer fills only the
 * fields it finds and leaves the rest as the caller passed them. Its return value tells whether it
 * found anything.
 */
using UnityEngine;
using SelbeRix.Utils;
//--------------------------------

public class OldVersionUsefullData
{
    public bool isNoAds; //History ：Corona 版本的isNoAds的值是SysRecorder中一个名为 "is_removeads" 

    public int topLevel; //Corona 版本的topLevel的值是AppRecoder 中名为Level的值

    public int hintCount; //Corona 版本的hintCount的值是 ItemRecorder 中名为hint的值
                          //AppRecoder 中名为hint的值考虑进来
}



//Corona 版本的数据记录器等数据

public class OldVersionDataConst
{
    public const string SysRecorder = "sys";

    public const string NormalRecorder = "hintrecorder";

    public const string AppRecorder = "apprecorder";

    public const string EventRecorder = "eventrecorder";

    public const string ITEM_RECORDER = "ay_item_recorder";

    public const string DailyRecorder = "dailyrecorder";
    public const string CreatePuzzleRecorder = "create_puzzle_recorder";

    public const string CATEG_GAME_PARAMS = "gameparams";
}

public class OldVersionDataRecordKey
{
    public const string Level = "Level";

    public const string noads = "is_removeads";


    public const string HintItemID = "hint";
}
//--------------------------------

public class OldVersionUsefulDataConverter : Singleton<OldVersionUsefulDataConverter>
{
    public bool DataTransfer(OldVersionUsefullData coronaVersionData)
    {
        bool haveUsefulData = false;
        Debugger.LogD("DataTransfer begin...");


        int isRemoveads = DataStorage.GetInt(OldVersionDataConst.SysRecorder, OldVersionDataRecordKey.noads, 0);

        // Any positive stored value counts as ads removed.
        if (isRemoveads > 0) 
        {
            Debugger.LogDWarning(".......removed ads in old version..... need noads in current version");
            coronaVersionData.isNoAds = true;
            haveUsefulData = true;
        }



        // The default of 1 means a missing value and a stored 1 are treated alike, so only levels
        // above 1 are copied.
        int topLevel = DataStorage.GetInt(OldVersionDataConst.AppRecorder, OldVersionDataRecordKey.Level, 1);
        if (topLevel > 1) 
        {
            Debugger.LogDWarning(".......have maxLevel in old version..... need restore maxLevel in current version :" + topLevel);
            coronaVersionData.topLevel = topLevel;
            haveUsefulData = true;

        }

        int hintCountByItem = DataStorage.GetInt(OldVersionDataConst.ITEM_RECORDER, OldVersionDataRecordKey.HintItemID, 0);
        int hintCountByNormal = DataStorage.GetInt(OldVersionDataConst.AppRecorder, OldVersionDataRecordKey.HintItemID, 0);

        if (hintCountByItem > 0 || hintCountByNormal > 0)
        {
            // The ITEM_RECORDER count wins whenever it is positive, and the AppRecorder count is
            // used otherwise: item 3 and app 5 give 3, while item 0 and app 5 give 5.
            int hintCount = hintCountByNormal;
            if(hintCountByItem > 0)
            {
                hintCount = hintCountByItem;
            }

            Debugger.LogDWarning(".......have hint in old version..... need restore hint in current version :" + hintCount);
            coronaVersionData.hintCount = hintCount;
            haveUsefulData = true;
        }



        if (haveUsefulData == true)
        {
            Debugger.LogD("DataTransfer end... success ");

        }
        else 
        {
            Debugger.LogD("DataTransfer end... failed there is no usefull data in oldversion");
        }

        // A null argument fails as soon as any value is found, because the object is written to
        // directly.
        return haveUsefulData;
    }
}
