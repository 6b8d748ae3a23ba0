/*
 * Extension methods on MapInfo that find placed contents by tile position, work out which
 * arrangements can be connected for a unit-id sequence, and filter the map's keys by state and
 * unit ids. The string, ContentInfo[] and TileInfo[] inputs are first turned into unit-id arrays,
 * and those lookups end in the int[] overload of GetContentInMap, which runs a fresh
 * WordMJHintTools pass. The Hint and GetKeyInUnusedKeys methods read map.Keys and only look at
 * keys whose State is Unused. AddContentToTileInfo is the only method here that changes the map.
 */
using System.Collections.Generic;
using SelbeRix.Word.WordMJ;

namespace SelbeRix.Word
{
    public static class ExtendMapInfo
    {
        /// <summary>
        /// 获取地图上所有提示
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public static List<ContentInfo[]> Hint(this MapInfo map)
        {
            // The result is never null. When Keys is null or empty, or no unused key yields an
            // arrangement, an empty list comes back.
            var resultList = new List<ContentInfo[]>();
            if (map.Keys != null && map.Keys.Count > 0)
            {
                for (int i = 0; i < map.Keys.Count; i++)
                {
                    if (map.Keys[i].State == KeyState.Unused)
                    {
                        // Each unused key is worked out again from its own unit ids, so the hint
                        // follows the current CurrentMapContentList and the map's UseKeyByWay8
                        // setting.
                        var hintList = map.GetContentInMap(map.Keys[i].UnitIds);
                        if (hintList != null && hintList.Count > 0)
                        {
                            // Only arrangements whose first entry is an entrance are kept, so every
                            // arrangement must hold at least one entry. If two unused keys share
                            // the same unit ids, each one adds the results of its own call.
                            for (int j = 0; j < hintList.Count; j++)
                            {
                                //只放单词类型的提示
                                if (hintList[j][0].TypeId == (int)TypeContent.Entrance)
                                {
                                    resultList.Add(hintList[j]);
                                }
                            }
                        }
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// 返回一个符合指定单词的空词组
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static List<ContentInfo[]> Hint(this MapInfo map, string key)
        {
            // Unlike the parameterless Hint, every arrangement found is kept, with no entrance
            // filter. Only keys whose unit ids equal those of key are expanded. For example, if
            // two unused keys hold the same ids as key, the arrangements from both calls are
            // appended one after the other.
            var resultList = new List<ContentInfo[]>();
            if (map.Keys != null && map.Keys.Count > 0)
            {
                for (int i = 0; i < map.Keys.Count; i++)
                {
                    if (map.Keys[i].State == KeyState.Unused)
                    {
                        //判断是否与目标单词匹配
                        if (WordMJTools.CheckUnitIdArrayEqual(map.Keys[i].UnitIds, WordHelper.GetUnitIdArray(key)))
                        {
                            var hintList = map.GetContentInMap(map.Keys[i].UnitIds);
                            if (hintList != null && hintList.Count > 0)
                            {
                                for (int j = 0; j < hintList.Count; j++)
                                {
                                    resultList.Add(hintList[j]);
                                }
                            }
                        }
                    }
                }
            }
            return resultList;

        }

        public static List<ContentInfo[]> GetContentInMap(this MapInfo map, string contentString)
        {
            int[] unitIdList = WordHelper.GetUnitIdArray(contentString);
            return GetContentInMap(map, unitIdList);
        }


        /// <summary>
        /// 根据块返回成词内容
        /// </summary>
        /// <param name="tileInfo"></param>
        public static ContentInfo[] GetContentInMap(this MapInfo map, TileInfo[] tileInfo)
        {
            // Output order follows the tiles, not the content list: for tiles (2,3) then (0,1),
            // the content at (2,3) comes first. A tile with no content adds nothing, and a tile
            // matched by several entries adds all of them, so the length can differ from
            // tileInfo.Length.
            List<ContentInfo> resultList = new List<ContentInfo>();
            for (int i = 0; i < tileInfo.Length; i++)
            {
                for (int j = 0; j < map.CurrentMapContentList.Count; j++)
                {
                    if (tileInfo[i].X == map.CurrentMapContentList[j].X && tileInfo[i].Y == map.CurrentMapContentList[j].Y)
                    {
                        resultList.Add(map.CurrentMapContentList[j]);
                    }
                }
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// 根据成词列表返回成词排列
        /// </summary>
        /// <param name="contentUnitInfo"></param>
        /// <returns></returns>
        public static List<ContentInfo[]> GetContentInMap(this MapInfo map, ContentInfo[] contentUnitInfo)
        {
            // Positions are not passed on; only the unit ids of the given contents reach
            // CalcHints.
            var unitIdArray = WordMJTools.GetUnitIdArray(contentUnitInfo);
            return GetContentInMap(map, unitIdArray);
        }


        /// <summary>
        /// 计算所有可连接的内容
        /// </summary>
        /// <param name="map"></param>
        public static List<ContentInfo[]> GetContentInMap(this MapInfo map, int[] unitIdList)
        {
            // A new hint tool is made on each call, so no state carries over between calls. The
            // result is whatever HintKeys holds after CalcHints.
            WordMJHintTools hintTool = new WordMJHintTools();
            hintTool.CalcHints(unitIdList, map, map.UseKeyByWay8);
            return hintTool.HintKeys;
        }


        /// <summary>
        /// 根据块返回内容
        /// </summary>
        /// <param name="tileInfo"></param>
        /// <returns></returns>
        public static ContentInfo GetContentInMap(this MapInfo map, TileInfo tileInfo)
        {
            // Returns the first entry at the tile's coordinates, or the type's default when
            // nothing sits there.
            return map.CurrentMapContentList.Find(t => t.X == tileInfo.X && t.Y == tileInfo.Y);
        }


        /// <summary>
        /// 获取成词内容的block块
        /// </summary>
        /// <param name="map"></param>
        /// <param name="contentKey">成词内容</param>
        /// <returns></returns>
        public static List<int[]> GetKeyInUnusedKeys(this MapInfo map, ContentInfo[] contentKey)
        {
            // Only this overload catches exceptions. Any exception thrown while matching is logged
            // through Unity, and the method then falls through to return null.
            try
            {

                if (map.Keys != null && map.Keys.Count > 0)
                {
                    // The returned arrays are the keys' own UnitIds instances. A null result means
                    // the map has no keys; an empty list means keys exist but no unused key
                    // matches.
                    List<int[]> resultList = new List<int[]>();
                    for (var i = 0; i < map.Keys.Count; i++)
                    {
                        if (map.Keys[i].State == KeyState.Unused)
                        {
                            if (WordMJTools.CheckUnitIdArrayEqual(map.Keys[i].UnitIds, WordMJTools.GetUnitIdArray(contentKey)))
                            {
                                resultList.Add(map.Keys[i].UnitIds);
                            }
                        }
                    }
                    return resultList;
                }
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.Log("GetKeyInUnusedKeys:" + e.Message);
            }

            return null;
        }
        /// <summary>
        /// 获取成词内容的block块
        /// </summary>
        /// <param name="map"></param>
        /// <param name="tiles">成词内容的连接块列表</param>
        /// <returns></returns>
        public static List<int[]> GetKeyInUnusedKeys(this MapInfo map, TileInfo[] tiles)
        {
            if (map.Keys != null && map.Keys.Count > 0)
            {
                List<int[]> resultList = new List<int[]>();
                for (var i = 0; i < map.Keys.Count; i++)
                {
                    if (map.Keys[i].State == KeyState.Unused)
                    {
                        // On every pass the tiles are turned into contents and then into unit ids,
                        // so the comparison uses whatever currently sits at those positions, and
                        // empty positions are skipped.
                        if (WordMJTools.CheckUnitIdArrayEqual(map.Keys[i].UnitIds, WordMJTools.GetUnitIdArray(map.GetContentInMap(tiles))))
                        {
                            resultList.Add(map.Keys[i].UnitIds);
                        }
                    }
                }
                return resultList;
            }
            return null;
        }
        /// <summary>
        ///获取成词内容的块列表
        /// </summary>
        /// <param name="map"></param>
        /// <param name="key">成词内容的unitid列表</param>
        /// <returns></returns>
        public static List<int[]> GetKeyInUnusedKeys(this MapInfo map, int[] key)
        {
            if (map.Keys != null && map.Keys.Count > 0)
            {
                List<int[]> resultList = new List<int[]>();

                for (var i = 0; i < map.Keys.Count; i++)
                {
                    if (map.Keys[i].State == KeyState.Unused)
                    {
                        if (WordMJTools.CheckUnitIdArrayEqual(map.Keys[i].UnitIds, key))
                        {
                            resultList.Add(map.Keys[i].UnitIds);
                        }
                    }
                }
                return resultList;
            }
            return null;
        }



        public static List<int[]> GetKeyInUnusedKeys(this MapInfo map, string key)
        {
            if (map.Keys != null && map.Keys.Count > 0)
            {
                List<int[]> resultList = new List<int[]>();

                for (var i = 0; i < map.Keys.Count; i++)
                {
                    if (map.Keys[i].State == KeyState.Unused)
                    {
                        if (WordMJTools.CheckUnitIdArrayEqual(map.Keys[i].UnitIds, WordHelper.GetUnitIdArray(key)))
                        {
                            resultList.Add(map.Keys[i].UnitIds);
                        }
                    }
                }
                return resultList;
            }
            return null;
        }

        public static int[] GetUnitIdArray(this MapInfo map, TileInfo[] tiles)
        {
            // GetContentInMap skips tiles with no content, so those tiles add nothing to the
            // contents passed on.
            return WordMJTools.GetUnitIdArray(map.GetContentInMap(tiles));
        }

        /// <summary>
        /// 增加内容到地图信息
        /// </summary>
        public static void AddContentToTileInfo(this MapInfo mapInfo, TileInfo targetTile, ContentInfo contentInfo)
        {
            //是否已经添加过
            if (!mapInfo.CheckTileHasContent(targetTile))
            {
                // The content list may still be null at the first insert, so it is created here
                // before adding.
                if (mapInfo.CurrentMapContentList == null)
                {
                    mapInfo.CurrentMapContentList = new System.Collections.Generic.List<ContentInfo>();
                }
                // Only targetTile's coordinates are checked for an existing entry. contentInfo is
                // stored as given, so later position lookups use its own X and Y.
                mapInfo.CurrentMapContentList.Add(contentInfo);
            }
            else
            {
                // A tile that already holds content keeps it; the new content is not added and is
                // only logged with its coordinates and unit id.
                UnityEngine.Debug.Log(string.Format("X:{0} Y:{1}已经添加了内容:{2}", targetTile.X, targetTile.Y, contentInfo.UnitId));
            }

        }
    }
}
