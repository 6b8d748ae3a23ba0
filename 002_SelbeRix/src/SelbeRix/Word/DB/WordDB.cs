/*
 * Loads the level configuration from a Unity text resource, decrypts it with EncryptScript's
 * default key, parses the JSON into LevelList and turns each entry into a cached LevelInfo with
 * its keys and map contents. Init calls ReLoad only while LevelList is still null. ReLoad sets
 * IsLoad only after a full load, and GetLevelInfo hands out clones from the cache.
 * ConvertToLevelData builds the same key list for one entry but produces a LevelData instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelbeRix.Word.Language;
using UnityEngine;

namespace SelbeRix.Word.DB
{
    /// <summary>
    /// 从本地资源加载json配置数据
    /// </summary>
    public static class WordDB
    {
        /// <summary>
        /// Becomes true only after decryption, parsing and conversion all succeed in ReLoad;
        /// nothing here sets it back to false.
        /// </summary>
        public static bool IsLoad;

        /// <summary>
        /// 关卡列表
        /// </summary>
        public static LevelList LevelList;

        /// <summary>
        /// 关卡信息列表
        /// </summary>
        private static List<LevelInfo> _levelInfoList;

        public static void Init()
        {
            // Once a parse has produced LevelList, a second Init does not reload and replace the
            // cached levels.
            if (WordDB.LevelList == null)//可能Init后再次获取DB
            {
                // Init loads with an empty resource path rather than a named asset.
                WordDB.ReLoad("");
            }
        }

        /// <summary>
        /// 加载配置文件并解密
        /// </summary>
        public static void ReLoad(string wordDBPath)
        {
            // Any exception is logged and swallowed, including the one thrown when Resources.Load
            // returns null for a missing asset. If conversion fails after parsing, LevelList stays
            // set while IsLoad remains false.
            try
            {
                byte[] bytes = Resources.Load<TextAsset>(wordDBPath).bytes;
                string text = Encoding.UTF8.GetString(bytes);
                if (text != null && !string.IsNullOrEmpty(text))
                {
                    string json = EncryptScript.DecryptByKey(text, EncryptScript.DefaultKey);
                    LevelList = JsonUtility.FromJson<LevelList>(json);
                    // LevelList must already be assigned here, because CreateLevelInfoList reads
                    // the static field for each entry as well as its argument.
                    _levelInfoList = CreateLevelInfoList(LevelList);
                    WordDB.IsLoad = true;
                }
            }
            catch (Exception e)
            {
                Debug.Log("SelbeRix.Word.DB.WordDB," + e.ToString());
            }
        }

        /// <summary>
        /// 根据关卡id获取关卡数据
        /// </summary>
        public static LevelInfo GetLevelInfo(int levelId)
        {
            // Before a successful load the cache is null, and every lookup returns null.
            if (_levelInfoList != null)
            {
                try
                {
                    // SingleOrDefault throws when two levels share an id; the catch below turns
                    // that into a null result, as it is for a missing id.
                    var levelInfo = _levelInfoList.SingleOrDefault(t => t.Id == levelId);
                    if (levelInfo != null)
                    {
                        // A clone is returned so callers can change the level without altering the
                        // cached entry.
                        return (LevelInfo)levelInfo.Clone();
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return null;
        }



        /// <summary>
        /// 将关卡列表转换为关卡信息列表
        /// </summary>
        private static List<LevelInfo> CreateLevelInfoList(LevelList list)
        {
            List<LevelInfo> result = new List<LevelInfo>();
            // For each entry, the key unit-id lists and the reverse-key index list are decoded
            // from their JSON strings before the LevelInfo is built.
            for (int i = 0; i < list.levelList.Count; i++)
            {
                var dataJson = LevelList.levelList[i];
                LevelInfo data = new LevelInfo();
                //获取关卡钥匙
                var keyIds = WordMJ.WordMJTools.GetKeysUnitIdsByJson(dataJson.LevelKeyContentIds);
                var reverseKeyIndex = WordMJ.WordMJTools.GetReverseIntListByJson(dataJson.ReverseKeyIndex);

                List<KeyInfo> keyInfoList = new List<KeyInfo>();
                for (int j = 0; j < keyIds.Count; j++)
                {
                    KeyInfo info = new KeyInfo();
                    // Index is the key's position in the decoded list; IsReverse and later content
                    // ids depend on it.
                    info.Index = j;
                    info.UnitIds = keyIds[j];
                    info.State = KeyState.Unused;
                    // A key is reversed when its position appears in the reverse list. With
                    // reverse indices [0, 2] and four keys, keys 0 and 2 are reversed and keys 1
                    // and 3 are not.
                    info.IsReverse = WordMJ.WordMJTools.CheckIntInArray(reverseKeyIndex, j);
                    keyInfoList.Add(info);
                }
                data.Init(dataJson.MapX, dataJson.MapY, dataJson.MapId, dataJson.Id, dataJson.ThemeId, dataJson.ThemeName, keyInfoList, WordMJ.WordMJTools.GetMaps(dataJson.LevelMapContents));
                result.Add(data);
            }
            return result;
        }


        /// <summary>
        /// Applies the same key decoding and reverse marking as CreateLevelInfoList to a single
        /// JSON entry and returns a LevelData with every key Unused.
        /// </summary>
        private static LevelData ConvertToLevelData(LevelInfoJson model)
        {
            LevelData result = new LevelData();
            //获取关卡钥匙
            var keyIds = WordMJ.WordMJTools.GetKeysUnitIdsByJson(model.LevelKeyContentIds);
            var reverseKeyIndex = WordMJ.WordMJTools.GetReverseIntListByJson(model.ReverseKeyIndex);

            List<KeyInfo> keyInfoList = new List<KeyInfo>();
            for (int j = 0; j < keyIds.Count; j++)
            {
                KeyInfo info = new KeyInfo();
                info.Index = j;
                info.UnitIds = keyIds[j];
                info.State = KeyState.Unused;
                info.IsReverse = WordMJ.WordMJTools.CheckIntInArray(reverseKeyIndex, j);
                keyInfoList.Add(info);
            }
            result.Init(model.MapX, model.MapY, model.MapId, model.Id, model.ThemeId, model.ThemeName, keyInfoList, WordMJ.WordMJTools.GetMaps(model.LevelMapContents));
            return result;
        }
    }
}
