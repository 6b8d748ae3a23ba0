/*
 * Represents one level: it stores the map size, ids and theme, and hands the puzzle logic to a
 * WordMJController held behind IWordPuzzle. One of the Init overloads must run first, because
 * Keys, Maps, ReverseRate, WordSdkVersion and every gameplay method read through that controller.
 * Init with arguments builds a level from raw data. Init(string) restores a level from the text
 * GetDataString writes, taking the fixed data from WordDB and the progress from the string. Clone
 * builds a separate copy with cloned keys and contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelbeRix.Word.DB;
using SelbeRix.Word.WordMJ;
using Puzzles;

namespace SelbeRix.Word
{
    /// <summary>
    /// 关卡实体
    /// </summary>
    public sealed class LevelInfo
    {
        /// <summary>
        /// Set by each Init and by Clone and null until then, so any member that reads it fails
        /// before initialisation.
        /// </summary>
        private IWordPuzzle wordMJController;

        #region Public 属性
        public int Id { get; private set; }
        public int ThemeId { get; private set; }
        public string ThemeName { get; private set; }
        public int SortId { get; private set; }
        public int MapX { get; private set; }
        public int MapY { get; private set; }
        public int MapId { get; private set; }
        /// <summary>
        /// These read the controller's current values on each access, not copies taken at Init.
        /// </summary>
        public List<KeyInfo> Keys { get { return wordMJController.Keys; } }
        public float ReverseRate { get { return wordMJController.ReverseRate; } }
        public List<ContentInfo> Maps { get { return wordMJController.CurrentMapInfo.CurrentMapContentList; } }

        public string WordSdkVersion => wordMJController.Version;
        #endregion

        #region 方法
        #region 公共的方法
        /// <summary>
        /// 初始化关卡
        /// </summary>
        public void Init(int mapX, int mapY, int mapId, int id, int themeId, string themeName, List<KeyInfo> keys, List<ContentInfo> maps)
        {
            MapX = mapX;
            MapY = mapY;
            MapId = mapId;
            Id = id;
            ThemeId = themeId;
            ThemeName = themeName;

            // Each call replaces any earlier controller along with its state.
            wordMJController = new WordMJController();
            wordMJController.Init(mapX, mapY, mapId, id, themeId, themeName, keys, maps);
        }

        /// <summary>
        /// 初始化内容和已扣除的KEY
        /// 已用的key=key-已用的key
        /// </summary>
        /// <param name="mapStr"></param>
        public ResultType Init(string mapStr)
        {
            if (!String.IsNullOrEmpty(mapStr))
            {
                try
                {

                    // Needs at least three '#'-separated parts: the level id, the map contents and
                    // the unused keys. Fewer parts or a non-numeric id throw an exception, which
                    // the method turns into FAIL.
                    var parts = mapStr.Split('#');
                    // The fixed level data, including the full key list, comes from the database;
                    // the string only supplies the progress.
                    var savedLevel = WordDB.GetLevelInfo(int.Parse(parts[0]));
                    if (savedLevel != null)
                    {
                        MapX = savedLevel.MapX;
                        MapY = savedLevel.MapY;
                        MapId = savedLevel.MapId;
                        Id = savedLevel.Id;
                        ThemeId = savedLevel.ThemeId;
                        ThemeName = savedLevel.ThemeName;
                        var maps = WordMJTools.GetMaps(parts[1]);

                        var unusedKeys = WordMJTools.GetKeysUnitIdsByJson(parts[2]);

                        wordMJController = new WordMJController();
                        wordMJController.Init(MapX, MapY, MapId, Id, ThemeId, ThemeName, savedLevel.Keys, maps);
                        //设置还没使用的状态
                        for (var i = 0; i < Keys.Count; i++)
                        {
                            // Every key starts as Used and only keys listed in the save are
                            // switched back, so a key missing from the save stays used.
                            Keys[i].State = KeyState.Used;
                        }
                        if (unusedKeys != null && unusedKeys.Count > 0)
                        {
                            for (var i = 0; i < unusedKeys.Count; i++)
                            {
                                // Each saved entry frees one key. For example, if the save lists
                                // the ids [4,7] twice and three keys have those ids, two of them
                                // become Unused and the third stays Used.
                                SetKeyUnused(unusedKeys[i]);
                            }
                        }
                        return ResultType.SUCCESS;
                    }
                }
                catch (Exception)
                {
                    return ResultType.FAIL;
                }
            }
            // Reached for a null or empty string, or for an id the database does not know. In that
            // case the fields and controller are left as they were.
            return ResultType.FAIL;
        }
        #endregion

        #region 私有的方法
        /// <summary>
        /// 设置key状态为没使用过状态
        /// </summary>
        /// <param name="unitKeys"></param>
        void SetKeyUnused(int[] unitKeys)
        {
            // Stops at the first matching key that is still Used, so repeated calls with the same
            // ids free different keys, in list order.
            for (var i = 0; i < Keys.Count; i++)
            {
                if (WordMJTools.CheckUnitIdArrayEqual(unitKeys, Keys[i].UnitIds))
                {
                    //找到，并没被消除
                    if (Keys[i].State == KeyState.Used)
                    {
                        Keys[i].State = KeyState.Unused;
                        return;
                    }
                }
            }
        }

        #endregion

        #region MyRegion 调用方法
        public List<ContentInfo[]> SuperHint()
        {
            return wordMJController.SuperHint();
        }

        public List<ContentInfo[]> Hint()
        {
            return wordMJController.Hint();
        }
        #endregion
        /// <summary>
        /// 成词
        /// </summary>
        /// <param name="tileInfos"></param>
        public bool UseKey(TileInfo[] tileInfos)
        {
            return wordMJController.UseKey(tileInfos);
        }

        /// <summary>
        /// 从新洗牌
        /// </summary>
        /// <param name="shuffleNoKeyRateMin">不能提坑阀值最小值 </param>
        /// <param name="shuffleNoKeyRateMax">不能提坑阀值最大值 </param>
        public void ResetMap(float shuffleNoKeyRateMin, float shuffleNoKeyRateMax, int shuffleCount)
        {
            // Calls the controller's template-based shuffle, while Shuffle below calls its plain
            // Shuffle with the same thresholds and count.
            wordMJController.ShuffleByTemplate(shuffleNoKeyRateMin, shuffleNoKeyRateMax, shuffleCount);
        }

        /// <summary>
        /// 洗牌
        /// </summary>
        /// <param name="shuffleNoKeyRateMin">不能提坑阀值最小值 </param>
        /// <param name="shuffleNoKeyRateMax">不能提坑阀值最大值 </param>
        /// <param name="shuffleCount"> 洗入几个key</param>
        public void Shuffle(float shuffleNoKeyRateMin, float shuffleNoKeyRateMax, int shuffleCount)
        {
            wordMJController.Shuffle(shuffleNoKeyRateMin, shuffleNoKeyRateMax, shuffleCount);
        }


        /// <summary>
        /// 测试是否能消除,不改变实际地图信息,只用于测试是否可用
        /// </summary>
        /// <param name="keyTiles"></param>
        /// <returns></returns>
        public bool TryUseKey(TileInfo[] keyTiles)
        {
            return wordMJController.TryUseKey(keyTiles);
        }
        /// <summary>
        /// 获取数据字符串
        /// </summary>
        /// <returns></returns>
        public string GetDataString()
        {
            // Writes the layout Init(string) reads back: the id, '#', the map contents, '#', and
            // the unit ids of unused keys only. Used keys are recorded only by being absent.
            var builderInfo = new StringBuilder();
            builderInfo.Append(this.Id.ToString());
            builderInfo.Append("#" + WordMJTools.ConvertLevelContentToString(wordMJController.CurrentMapInfo.CurrentMapContentList));
            List<int[]> unusedKeys = new List<int[]>();
            if (wordMJController.CurrentMapInfo.Keys != null && wordMJController.CurrentMapInfo.Keys.Count > 0)
            {
                for (var i = 0; i < wordMJController.CurrentMapInfo.Keys.Count; i++)
                {
                    if (wordMJController.CurrentMapInfo.Keys[i].State == KeyState.Unused)
                    {
                        unusedKeys.Add(wordMJController.CurrentMapInfo.Keys[i].UnitIds);
                    }
                }
            }
            builderInfo.Append("#" + WordMJTools.ConvertLevelKeyToString(unusedKeys));
            return builderInfo.ToString();
        }

        /// <summary>
        /// 获取地图的解析报告
        /// </summary>
        /// <returns></returns>
        public MapAnalyticsResult GetMapAnalytics()
        {
            return wordMJController.GetMapAnalytics();
        }


        /// <summary>
        /// 返回上一步
        /// </summary>
        /// <returns></returns>
        public bool GoBack()
        {
            return wordMJController.GoBack();
        }



        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The copy gets its own controller, built from fresh lists of cloned contents and
            // keys.
            LevelInfo clone = new LevelInfo();
            clone.Id = Id;
            clone.MapX = MapX;
            clone.MapY = MapY;
            clone.MapId = MapId;
            clone.SortId = SortId;
            clone.ThemeId = ThemeId;
            clone.ThemeName = ThemeName;
            clone.wordMJController = new WordMJController();
            List<ContentInfo> newmaps = new List<ContentInfo>();
            // A null list in the source gives an empty list in the copy, not null.
            if (Maps != null)
            {
                for (var mi = 0; mi < Maps.Count; mi++)
                {
                    newmaps.Add((ContentInfo)Maps[mi].Clone());
                }
            }
            List<KeyInfo> newkeys = new List<KeyInfo>();
            if (Keys != null)
            {

                for (var ki = 0; ki < Keys.Count; ki++)
                {
                    newkeys.Add((KeyInfo)Keys[ki].Clone());
                }
            }
            clone.wordMJController.Init(clone.MapX, clone.MapY, clone.MapId, clone.Id, clone.ThemeId, clone.ThemeName, newkeys, newmaps);
            return clone;
        }
        #endregion
    }
}
