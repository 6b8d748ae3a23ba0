/*
 * Concrete puzzle controller built on WordMJBase. Init creates the MapInfo from level data,
 * registers the single placement policy, computes the share of reversed keys and initialises the
 * template store. CreateMap then picks a random template for the board and lays each Unused key
 * onto it in random order. Hint calls go to ExtendMapInfo, while SuperHint runs
 * MapInfoAnalyticsTool on the current board and keeps only hints that begin a path the analysis
 * marks as solvable. Both shuffle methods reset the board through ShuffleMap, which calls back
 * into CreateMap.
 */
using System.Collections.Generic;
using System.Linq;
using SelbeRix.Word.DB;
using Puzzles;
using UnityEngine;

namespace SelbeRix.Word.WordMJ
{
    public class WordMJController : WordMJBase, IWordPuzzle
    {
        /// <summary>
        /// 关卡钥匙列表
        /// </summary>
        public List<KeyInfo> Keys { get { return CurrentMapInfo.Keys; } }

        /// <summary>
        /// 地图分析结果
        /// </summary>
        private MapAnalyticsResult _mapInfoAnalyticsResult;

        /// <summary>
        /// 所有可玩的路径
        /// </summary>
        public List<List<int[]>> allCompletePathList;

        /// <summary>
        /// 逆序关卡钥匙
        /// </summary>
        public float ReverseRate
        {
            // Share of keys marked reverse, set by Init; it stays 0 when Init gets an empty key
            // list.
            get { return _reverseKeyRadio; }
        }

        public string Version
        {
            get
            {
                return "2021-6-0";
            }
        }

        /// <summary>
        /// 地图生成策略
        /// </summary>
        private List<IAddContentPolicy> _contentPolicies;

        /// <summary>
        /// 关卡钥匙逆向比
        /// </summary>
        private float _reverseKeyRadio;

        /// <summary>
        /// 选择的地图的模板
        /// </summary>
        private WordMJTemplateData _currentMJTemplate;

        /// <summary>
        /// 构造函数
        /// </summary>
        public WordMJController()
        {
            // The policy list starts empty and AddKey uses entry 0, so CreateMap needs Init to
            // have run first.
            _contentPolicies = new List<IAddContentPolicy>();
        }
        /// <summary>
        /// 初始化WoomdMJController。然后调用CreateMap创建棋盘
        /// </summary>
        /// <param name="mapX">棋盘x轴方块个数</param>
        /// <param name="mapY">棋盘y轴方块个数</param>
        /// <param name="mapId">地图id</param>
        /// <param name="id">关卡id</param>
        /// <param name="themeId">主题id</param>
        /// <param name="themeName">主题名称</param>
        /// <param name="keys">钥匙</param>
        /// <param name="maps">地图</param>
        public void Init(int mapX, int mapY, int mapId, int id, int themeId, string themeName, List<KeyInfo> keys, List<ContentInfo> maps)
        {
            // 初始化mapInfo
            CurrentMapInfo = new MapInfo(mapX, mapY, mapId, keys, maps);
            // Keeps a separate copy of the initial map alongside the one that moves change.
            CurrentMapInfoClone = (MapInfo)CurrentMapInfo.Clone();
            // 选择关卡填充字策路
            _contentPolicies.Add(new NomarlMJPolicy());

            int reverseCount = 0;
            // Example: five keys with two marked reverse give a ratio of 2 / 5 = 0.4.
            for (int i = 0; i < keys.Count; i++)
            {
                if (keys[i].IsReverse)
                {
                    reverseCount++;
                }
            }
            // The division runs only when there are keys, so an empty list never divides by zero.
            if (keys != null && keys.Count > 0)
            {
                _reverseKeyRadio = (float)reverseCount / keys.Count;
            }

            // 获取地图模板列表
            MapTemplateDB.Init();
        }

        /// <summary>
        /// 创建地图
        /// </summary>
        /// <param name="shuffleNoKeyRateMin">无钥匙关卡率随机范围最小值</param>
        /// <param name="shuffleNoKeyRateMax">无钥匙关卡率随机范围最大值</param>
        /// <param name="isTemplate">是否使用模板</param>
        public override void CreateMap(float shuffleNoKeyRateMin = 0f, float shuffleNoKeyRateMax = 1f, bool isTemplate = false)
        {
            int keyWordsNum = 0; //关卡钥匙的总字数
            for (int i = 0; i < CurrentMapInfo.Keys.Count; i++)
            {
                keyWordsNum += CurrentMapInfo.Keys[i].UnitIds.Length;
            }


            // A template is drawn at random from those matching the board's width, height and map
            // id.
            _currentMJTemplate = MapTemplateDB.GetTemplateDataRandom(
                CurrentMapInfo.MapX,
                CurrentMapInfo.MapY,
                CurrentMapInfo.MapId,
                1);

            // Without a usable template, the board is left as ShuffleMap or the caller set it.
            if (_currentMJTemplate == null || _currentMJTemplate.Map == null || _currentMJTemplate.Map.Length == 0)
            {
                return;
            }

            // Key indices come back in random order, and their positions in this array decide
            // where each key lands on the template.
            int[] keyOrder = GetKeyRandom(CurrentMapInfo.Keys);
            int templateIndex = 0;//当前关卡放置起始位置
            for (int i = 0; i < keyOrder.Length; i++)
            {
                int keyLength = 0;//当前关卡钥匙字的数量
                // Used keys are skipped without advancing templateIndex, so unused keys fill the
                // template from tile 0 with no gaps. Example: keys of lengths 3, 2 and 4 in that
                // order, with the middle one Used, land on tiles 0–2 and 3–6.
                if (CurrentMapInfo.Keys[keyOrder[i]].State == KeyState.Unused)
                {
                    AddKey(CurrentMapInfo.Keys[keyOrder[i]], templateIndex);
                    keyLength = CurrentMapInfo.Keys[keyOrder[i]].UnitIds.Length;
                }
                else
                {
                    continue;
                }
                templateIndex += keyLength;
                continue;
            }
        }

        private int[] GetKeyRandom(List<KeyInfo> keys)
        {
            return WordMJTools.GetIndexRandomNum(0, keys.Count);
        }

        private void AddKey(KeyInfo key,int index)
        {
            // Always uses the first registered policy, which Init sets to NomarlMJPolicy.
            _contentPolicies[0].AddContent(mapInfo: CurrentMapInfo, key: key, addIndexTemplate: index, mapTemplate: _currentMJTemplate.Map);
        }

        /// <summary>
        /// 获取分析数据
        /// </summary>
        public MapAnalyticsResult GetMapAnalytics(MapInfo mapInfo)
        {
            // A new analytics tool is built for each call, so the result reflects the map as
            // passed in at that moment.
            MapInfoAnalyticsTool mapInfoAnalyticsTool = new MapInfoAnalyticsTool(mapInfo);
            return mapInfoAnalyticsTool.GetResult();
        }

        /// <summary>
        /// 回退到当前关卡最开始状态
        /// </summary>
        private void GoToStart(MapAnalyticsResult analyticsResult)
        {
            // The content list of the map being left is dropped before GoToMap installs a clone of
            // the analysed starting map and clears the undo history.
            CurrentMapInfo.CurrentMapContentList = null;
            GoToMap(analyticsResult.MapCloneInfo);
        }

        /// <summary>
        /// 洗牌使用模板
        /// </summary>
        /// <param name="shuffleNoKeyRateMin"></param>
        /// <param name="shuffleNoKeyRateMax"></param>
        /// <param name="shuffleCount"></param>
        public void ShuffleByTemplate(float shuffleNoKeyRateMin, float shuffleNoKeyRateMax, int shuffleCount)
        {
            // ShuffleMap clears the history and the board before CreateMap lays the keys out
            // again.
            ShuffleMap(shuffleNoKeyRateMin, shuffleNoKeyRateMax, shuffleCount, true);
        }

        /// <summary>
        /// 洗牌不使用模板
        /// </summary>
        /// <param name="shuffleNoKeyRateMin"></param>
        /// <param name="shuffleNoKeyRateMax"></param>
        /// <param name="shuffleCount"></param>
        public void Shuffle(float shuffleNoKeyRateMin, float shuffleNoKeyRateMax, int shuffleCount)
        {
            ShuffleMap(shuffleNoKeyRateMin, shuffleNoKeyRateMax, shuffleCount, false);
        }


        /// <summary>
        /// 给出超级提示
        /// </summary>
        public List<ContentInfo[]> SuperHint()
        {
            // Returns null when the analysis finds no recorded paths, and an empty list when none
            // of the current hints starts a solvable path.
            MapAnalyticsResult analyticsResult = GetMapAnalytics(CurrentMapInfo);
            if (
                analyticsResult != null &&
                analyticsResult.UseKeyPathRecoderList != null &&
                analyticsResult.UseKeyPathRecoderList.Count > 0)
            {
                if (analyticsResult.UseKeyPathRecoderList != null && analyticsResult.UseKeyPathRecoderList.Count > 0)
                {
                    List<List<ContentInfo[]>> solvablePaths = new List<List<ContentInfo[]>>();
                    for (int i = 0; i < analyticsResult.UseKeyPathRecoderList.Count; i++)
                    {
                        // Recorded paths flagged isNokey are left out; the rest count as solvable,
                        // and only their first step is used below.
                        if (!analyticsResult.UseKeyPathRecoderList[i].isNokey)
                        {
                            solvablePaths.Add(analyticsResult.UseKeyPathRecoderList[i].keyPathList);
                        }
                    }
                    List<ContentInfo[]> retSuperHint = new List<ContentInfo[]>();
                    List<ContentInfo[]> allKeyHint = ExtendMapInfo.Hint(CurrentMapInfo);
                    if (solvablePaths != null && solvablePaths.Count > 0 && allKeyHint != null && allKeyHint.Count > 0)
                    {
                        for (int i = 0; i < allKeyHint.Count; i++)
                        {
                            for (int m = 0; m < solvablePaths.Count; m++)
                            {
                                // A hint is kept when its contents equal the first key of some
                                // solvable path, and Contains stops the same array being added
                                // twice. Example: of three hints, if only the second matches a
                                // path's opening key, the result has one item.
                                if (WordMJTools.CheckAllEqual(allKeyHint[i], solvablePaths[m][0]))
                                {
                                    {
                                        if (!retSuperHint.Contains(allKeyHint[i]))
                                        {
                                            retSuperHint.Add(allKeyHint[i]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return retSuperHint;
                }
            }
            return null;
        }
        public List<ContentInfo[]> Hint(string key)
        {
            // Hints for the given key text on the current map.
            return ExtendMapInfo.Hint(CurrentMapInfo, key);
        }
        public List<ContentInfo[]> Hint()
        {
            // Hints for every key on the current map.
            return ExtendMapInfo.Hint(CurrentMapInfo);
        }
        public MapAnalyticsResult GetMapAnalytics()
        {
            return GetMapAnalytics(CurrentMapInfo);
        }
    }
}
