/*
 * Holds one level's fixed settings and delegates play to a WordMJController created in Init.
 * Hints, key use, shuffles, undo and analytics all forward to it, and Keys, Maps and ReverseRate
 * read through to it. GetDataString and LoadArchive form a save round trip using the text
 * Id#content#unusedKeys. Loading rebuilds the controller from the saved content and marks only the
 * listed keys unused. Clone builds a separate level from copies of the current content and keys.
 */
using SelbeRix.Word.WordMJ;
using Puzzles;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace SelbeRix.Word
{
    /// <summary>
    /// 地图数据
    /// </summary>
    public sealed class LevelData
    {
        /// <summary>
        /// 唯一ID
        /// </summary>
        public int Id { get; private set; }
        /// <summary>
        /// 类型id
        /// </summary>
        public int ThemeId { get; private set; }
        /// <summary>
        /// 名字
        /// </summary>
        public string ThemeName { get; private set; }
        /// <summary>
        /// 排序id
        /// </summary>
        public int SortId { get; private set; }
        /// <summary>
        /// 地图x轴宽度
        /// </summary>
        public int MapX { get; private set; }
        /// <summary>
        /// 地图Y轴宽度
        /// </summary>
        public int MapY { get; private set; }
        /// <summary>
        /// 地图id，用于读取扩展数据
        /// </summary>
        public int MapId { get; private set; }

        /// <summary>
        /// Null until Init or Clone assigns it, so every forwarding member throws
        /// NullReferenceException before Init runs.
        /// </summary>
        private IWordPuzzle _wordMj;

        /// <summary>
        /// 解决方案key
        /// </summary>
        public List<KeyInfo> Keys { get { return _wordMj.Keys; } }

        public float ReverseRate { get { return _wordMj.ReverseRate; } }
        /// <summary>
        /// Returns the controller's own list, not a copy, so edits made through it change the live
        /// map.
        /// </summary>
        public List<ContentInfo> Maps { get { return _wordMj.CurrentMapInfo.CurrentMapContentList; } }
        /// <summary>
        /// EvneTia版本号
        /// </summary>
        public string WordSdkVersion { get { return _wordMj.Version; } }


        /// <summary>
        /// 关卡数据
        /// </summary>
        public void Init(int mapX, int mapY, int mapId, int id, int themeId, string themeName, List<KeyInfo> keys, List<ContentInfo> maps)
        {
            // These values are kept so that LoadArchive and Clone can initialise a controller with
            // the same settings.
            MapX = mapX;
            MapY = mapY;
            MapId = mapId;
            Id = id;
            ThemeId = themeId;
            ThemeName = themeName;
            // Each call builds a fresh controller and drops any earlier play state.
            _wordMj = new WordMJController();
            _wordMj.Init(mapX, mapY, mapId, id, themeId, themeName, keys, maps);
        }
        /// <summary>
        /// 加载存档
        /// </summary>
        public void LoadArchive(string archiveLevelData)
        {
            if (!string.IsNullOrEmpty(archiveLevelData))
            {
                // parts[0] must parse as an int, and parts[1] and parts[2] must exist, or Parse or
                // indexing throws. An archive saved for a different level Id is ignored.
                string[] parts = archiveLevelData.Split('#');
                if (int.Parse(parts[0]) == Id)
                {
                    List<ContentInfo> maps = WordMJTools.GetMaps(parts[1]);
                    List<int[]> unusedKeys = WordMJTools.GetKeysUnitIdsByJson(parts[2]);

                    // Keys is read from the existing controller before Init replaces its map. All
                    // keys are then set to Used, and only the saved ones are set back to Unused.
                    // For example, keys A, B and C with an archive listing B end up as A Used, B
                    // Unused and C Used.
                    _wordMj.Init(MapX, MapY, MapId, Id, ThemeId, ThemeName, Keys, maps);
                    for (int i = 0; i < Keys.Count; i++)
                    {
                        Keys[i].State = KeyState.Used;
                    }
                    if (unusedKeys != null && unusedKeys.Count > 0)
                    {
                        for (int i = 0; i < unusedKeys.Count; i++)
                        {
                            SetKeyUnused(unusedKeys[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Frees only the first Used key with matching unit ids, then stops. Two identical saved
        /// entries therefore free two identical keys, and an entry that matches no Used key changes
        /// nothing.
        /// </summary>
        void SetKeyUnused(int[] unusedKeyUnitIds)
        {
            for (int i = 0; i < Keys.Count; i++)
            {
                if (WordMJTools.CheckUnitIdArrayEqual(unusedKeyUnitIds, Keys[i].UnitIds))
                {
                    if (Keys[i].State == KeyState.Used)
                    {
                        Keys[i].State = KeyState.Unused;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 超级提示
        /// </summary>
        public List<ContentInfo[]> SuperHint()
        {
            return _wordMj.SuperHint();
        }

        /// <summary>
        /// 提示,返回4个方块能构成一个字
        /// </summary>
        public List<ContentInfo[]> Hint()
        {
            return _wordMj.Hint();
        }
        /// <summary>
        /// 使用一组key
        /// </summary>
        public bool UseKey(TileInfo[] tileInfos)
        {
            return _wordMj.UseKey(tileInfos);
        }

        /// <summary>
        /// 玩家手动重置地图的方块，地图将会随机生成方块
        /// </summary>
        /// <param name="shuffleNoKeyRateMin"> 生成地图时参数 </param>
        /// <param name="shuffleNoKeyRateMax"> 生成地图参数</param>
        /// <param name="shuffleCount">生成地图参数</param>
        public void ResetMap(float shuffleNoKeyRateMin, float shuffleNoKeyRateMax, int shuffleCount)
        {
            // Unlike Shuffle, this calls the controller's ShuffleByTemplate with the same three
            // parameters.
            _wordMj.ShuffleByTemplate(shuffleNoKeyRateMin, shuffleNoKeyRateMax, shuffleCount);
        }

        /// <summary>
        /// 洗牌  如果Map或者Key没有初始化，将会重新初始化
        /// </summary>
        /// <param name="shuffleNoKeyRateMin">本次打乱解决方案最少未使用的方案个数比重</param>
        /// <param name="shuffleNoKeyRateMax">本次打乱解决方案最大未使用的方案个数比重</param>
        /// <param name="shuffleCount">当前地图每次最多打乱并随机生成的次数</param>
        public void Shuffle(float shuffleNoKeyRateMin, float shuffleNoKeyRateMax, int shuffleCount)
        {
            _wordMj.Shuffle(shuffleNoKeyRateMin, shuffleNoKeyRateMax, shuffleCount);
        }

        public bool TryUseKey(TileInfo[] keyTiles)
        {
            return _wordMj.TryUseKey(keyTiles);
        }

        /// <summary>
        /// 获取关卡数据字符串
        /// </summary>
        public string GetDataString()
        {
            // Writes the Id, then the current content, then the unit ids of Unused keys. This is
            // the same layout that LoadArchive splits on '#'.
            StringBuilder sb = new StringBuilder();
            sb.Append(Id);
            sb.Append("#" + WordMJTools.ConvertLevelContentToString(_wordMj.CurrentMapInfo.CurrentMapContentList));
            List<int[]> unusedKeys = new List<int[]>();
            // A null or empty key list still writes a key section, built from an empty list.
            if (_wordMj.CurrentMapInfo.Keys != null && _wordMj.CurrentMapInfo.Keys.Count > 0)
            {
                for (var i = 0; i < _wordMj.CurrentMapInfo.Keys.Count; i++)
                {
                    if (_wordMj.CurrentMapInfo.Keys[i].State == KeyState.Unused)
                    {

                        unusedKeys.Add(_wordMj.CurrentMapInfo.Keys[i].UnitIds);
                    }
                }
            }
            sb.Append("#" + WordMJTools.ConvertLevelKeyToString(unusedKeys));

            return sb.ToString();
        }
        /// <summary>
        /// 获取MapAnalytics
        /// </summary>
        public MapAnalyticsResult GetMapAnalytics()
        {
            return _wordMj.GetMapAnalytics();
        }


        public bool GoBack()
        {
            return _wordMj.GoBack();
        }
        /// <summary>
        /// The copy gets a new controller initialised with cloned tiles and cloned keys, so play on
        /// the copy does not touch this level's lists. Only what Init receives is carried over.
        /// </summary>
        public object Clone()
        {
            LevelData temp = new LevelData();
            temp.Id = this.Id;
            temp.MapX = this.MapX;
            temp.MapY = this.MapY;
            temp.MapId = this.MapId;
            temp.SortId = this.SortId;
            temp.ThemeId = this.ThemeId;
            temp.ThemeName = this.ThemeName;

            temp._wordMj = new WordMJController();

            List<ContentInfo> contentList = new List<ContentInfo>();
            // A null Maps or Keys list yields an empty list for the copy rather than null.
            if (this.Maps != null)
            {
                for (int i = 0; i < Maps.Count; i++)
                {
                    contentList.Add((ContentInfo)Maps[i].Clone());
                }
            }
            var keyList = new List<KeyInfo>();
            if (Keys != null)
            {
                for (int i = 0; i < Keys.Count; i++)
                {
                    keyList.Add((KeyInfo)Keys[i].Clone());
                }
            }
            temp._wordMj.Init(temp.MapX, temp.MapY, temp.MapId, temp.Id, temp.ThemeId, temp.ThemeName, keyList, contentList);
            return temp;
        }
    }
}
