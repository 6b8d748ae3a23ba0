/*
 * Static helpers for a word-tile game map. They parse level strings into contents, key unit-id
 * arrays and index lists, and serialize contents and keys back to text. They also compare unit-id
 * sequences, move every content sharing an X column, and make random picks from the shared random
 * field. In the level and key formats, '|' separates records and ',' separates fields, so GetMaps
 * and ConvertLevelContentToString round-trip, as do GetKeysUnitIdsByJson and
 * ConvertLevelKeyToString. The parsers return null for null or empty text, while the serializers
 * return an empty string for a null or empty list.
 */
using System.Text;
using System;
using System.Collections.Generic;


namespace SelbeRix.Word.WordMJ
{
    /// <summary>
    ///Helper class
    /// </summary>
    public static class WordMJTools
    {
        /// <summary>
        /// The random.
        /// </summary>
        public static System.Random random = new System.Random();

        /// <summary>
        /// Gets the string by content array.
        /// </summary>
        /// <returns>The string by content array.</returns>
        /// <param name="contentArray">Content array.</param>
        public static string GetStringByContentArray(ContentInfo[] contentArray)
        {
            // Starts empty, so an empty array yields ""; a null array throws when the foreach
            // begins.
            string resStr = "";
            foreach(var info in contentArray)
            {
                // Appends one character per content, in array order, as mapped from its unit id by
                // WordHelper.
                resStr += WordHelper.GetCharByUnitId(info.UnitId);
            }
            return resStr;
        }
        /// <summary>
        /// Gets the content identifier.
        /// </summary>
        /// <returns>The content identifier.</returns>
        /// <param name="wordIndex">Word index.</param>
        /// <param name="charIndex">Char index.</param>
        public static int GetContentId(int wordIndex, int charIndex)
        {
            // Example: word 0, char 3 gives 1003, and word 2, char 15 gives 3015; adding 1 keeps
            // word 0 out of the range below 1000, and ids stay distinct while charIndex is between
            // 0 and 999.
            return (wordIndex+1)*1000 + charIndex;
        }
        /// <summary>
        /// Gets the tow tile distance.
        /// </summary>
        /// <returns>The tow tile distance.</returns>
        /// <param name="tileFrom">Tile from.</param>
        /// <param name="tileTo">Tile to.</param>
        public static int GetTowTileDistance(TileInfo tileFrom, TileInfo tileTo)
        {
            // Both tiles must be non-null; otherwise a plain System.Exception is thrown.
            if (tileFrom!= null && tileTo != null)
            {
                // Only the horizontal gap counts and Y is ignored: tiles at X 2 and X 5 give 3 in
                // either order.
                return Math.Abs(tileFrom.X - tileTo.X);
            }
            throw new System.Exception();
        }
        public static List<ContentInfo> FindAllContentColumn(MapInfo map,ContentInfo content)
        {
            List<ContentInfo> list = new List<ContentInfo>();
            // Matches on X alone, so the result includes the passed content itself when it is in
            // the map list, and it keeps the map list's order.
            for (int i = 0; i < map.CurrentMapContentList.Count; i++)
            {
                if (map.CurrentMapContentList[i].X == content.X)
                {
                    list.Add(map.CurrentMapContentList[i]);
                }
            }
            return list;
        }
        public static void ContentColumnMove(MapInfo map, ContentInfo content,Direction direction,int distance)
        {
            // The column is gathered before any move, so a move that changes X cannot add or drop
            // items partway through the loop.
            var list = FindAllContentColumn(map, content);
            for (int i = 0; i < list.Count; i++)
            {
                // Each member of the column gets the same direction and distance.
                map.MoveContentInfo(list[i],direction,distance);
            }
        }
        /// <summary>
        /// 消除地图效果解析
        /// </summary>
        /// <param name="LevelMapContents"></param>
        /// <returns></returns>
        public static List<ContentInfo> GetMaps(string LevelMapContents)
        {
            List<ContentInfo> levelMapContentInfo = null;

            // Null or empty text returns null rather than an empty list, so callers must check
            // before use.
            if (!string.IsNullOrEmpty(LevelMapContents))
            {
                var mapContentArray = LevelMapContents.Split('|');

                levelMapContentInfo = new List<ContentInfo>();
                for (int z = 0; z < mapContentArray.Length; z++)
                {
                    // Each record needs at least five integer fields; extra fields are ignored,
                    // fewer throw IndexOutOfRangeException, and a non-integer throws
                    // FormatException from int.Parse.
                    var strMapInfo = mapContentArray[z].Split(','); //mapXYArray [contentId,x,y,typeId,unitId]
                    ContentInfo contentInfo = new ContentInfo();

                    // Example: "1001,0,2,1,7|1002,1,2,1,9" yields two contents, the first with id
                    // 1001, X 0, Y 2, TypeId 1 and UnitId 7.
                    contentInfo.id = int.Parse(strMapInfo[0]);
                    contentInfo.X = int.Parse(strMapInfo[1]);
                    contentInfo.Y = int.Parse(strMapInfo[2]);
                    contentInfo.TypeId = int.Parse(strMapInfo[3]);
                    contentInfo.UnitId = int.Parse(strMapInfo[4]);
                    levelMapContentInfo.Add(contentInfo);
                }
            }

            return levelMapContentInfo;
        }
        /// <summary>
        /// 消除Key位置解析
        /// </summary>
        /// <param name="keysText"></param>
        public static List<int[]> GetKeysUnitIdsByJson(string keysText)
        {
            // Example: "3,5|8" gives [[3,5],[8]]; inner arrays may differ in length, and null or
            // empty text returns null.
            if (!string.IsNullOrEmpty(keysText))
            {
                string[] keysNode = keysText.Split('|');
                List<int[]> keyUnitIds = new List<int[]>();
                for (int i = 0; i < keysNode.Length; i++)
                {
                    // Each record's comma-separated fields become one unit-id array in order; a
                    // field that is not an integer throws FormatException.
                    string[] unitIdNode = keysNode[i].Split(',');
                    int[] unitIdArray = new int[unitIdNode.Length];
                    for (int j = 0; j < unitIdNode.Length; j++)
                    {
                        unitIdArray[j] = int.Parse(unitIdNode[j]);
                    }
                    keyUnitIds.Add(unitIdArray);
                }
                return keyUnitIds;
            }
            return null;
        }
        /// <summary>
        /// 消除特殊功能中需要方向颠倒的Key的 Index解析
        /// </summary>
        /// <param name="reverseKeyIndex"></param>
        /// <returns></returns>
        public static List<int> GetReverseIntListByJson(string reverseKeyIndex)
        {
            if (!string.IsNullOrEmpty(reverseKeyIndex))
            {
                List<int> reverseKeyList = new List<int>();
                // A single index with neither separator is one entry. '_' is checked first. A
                // string with both separators is split on '_', so an entry like "1,2" then fails
                // to parse.
                string[] indexNode = new string[] { reverseKeyIndex };
                // Example: "0_2" gives [0,2], "1,4" gives [1,4], and "3" gives [3].
                if (reverseKeyIndex.Contains("_"))
                {
                    indexNode = reverseKeyIndex.Split('_');
                }
                else if (reverseKeyIndex.Contains(","))
                {
                    indexNode = reverseKeyIndex.Split(',');
                }
                if (indexNode != null && indexNode.Length > 0)
                {
                    for (int i = 0; i < indexNode.Length; i++)
                    {
                        // Entries that are not integers, including empty ones, throw
                        // FormatException.
                        reverseKeyList.Add(int.Parse(indexNode[i]));
                    }
                }
                return reverseKeyList;
            }
            return null;
        }
        /// <summary>
        /// 消除关卡中的KeyIndex解析
        /// </summary>
        /// <param name="keyLevelStr"></param>
        /// <returns></returns>
        public static List<int> GetKeyLevel(string keyLevelStr)
        {
            // Example: "2|5|9" gives [2,5,9]; null or empty text returns null.
            if (!string.IsNullOrEmpty(keyLevelStr))
            {
                List<int> keyLevelList = new List<int>();
                string[] keyIndexNode = keyLevelStr.Split('|');
                for (int i = 0; i < keyIndexNode.Length; i++)
                {
                    keyLevelList.Add(int.Parse(keyIndexNode[i]));
                }
                return keyLevelList;
            }
            return null;
        }
        /// <summary>
        /// 转换成数据保存的地图数据转化成字符串
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string ConvertLevelContentToString(List<ContentInfo> list)
        {
            // A null or empty list returns an empty string, which GetMaps in turn reads back as
            // null.
            if (list != null && list.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < list.Count; i++)
                {
                    // Field order id, X, Y, TypeId, UnitId matches what GetMaps parses, so the
                    // output reads back into equal field values.
                    sb.Append(string.Format("{0},{1},{2},{3},{4}", list[i].id, list[i].X, list[i].Y, list[i].TypeId, list[i].UnitId));
                    // The separator goes only between records, so there is no trailing '|'.
                    if (i != list.Count - 1)
                    {
                        sb.Append("|");
                    }
                }
                return sb.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// 转换成数据保存的地图数据转化成字符串
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string ConvertLevelKeyToString(List<int[]> list)
        {
            // Example: [[3,5],[8]] becomes "3,5|8", the format GetKeysUnitIdsByJson reads.
            if (list != null && list.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < list.Count; i++)
                {
                    for(int j  = 0; j < list[i].Length; j++)
                    {
                        sb.Append(list[i][j]);
                        // Commas separate values within one array, and '|' separates arrays;
                        // neither has a trailing separator.
                        if (j != list[i].Length - 1)
                        {
                            sb.Append(",");
                        }
                    }
                    if (i != list.Count - 1)
                    {
                        sb.Append("|");
                    }
                }
                return sb.ToString();
            }
            return string.Empty;
        }
        /// <summary>
        /// 随机一个可放置位置
        /// </summary>
        /// <returns></returns>
        public static TileInfo RandomTile(List<TileInfo> availabePosList)
        {
            // A null or empty list returns null, so callers must handle the case where no position
            // is available.
            if (availabePosList != null && availabePosList.Count > 0)
            {
                // The upper bound of Next is exclusive, so each index from 0 to Count-1 can be
                // chosen.
                return availabePosList[random.Next(0, availabePosList.Count)];
            }
            return null; //如果没有位置可用就返回
        }

        /// <summary>
        /// 根据范围生成不重复的随机数
        /// </summary>
        /// <param name="minValue">起始范围</param>
        /// <param name="maxValue">结束范围</param>
        /// <returns></returns>
        public static int[] GetIndexRandomNum(int minValue, int maxValue)
        {
            // The result covers minValue up to but not including maxValue; for example, 2 and 6
            // give a shuffled order of 2, 3, 4 and 5.
            int count = Math.Abs(maxValue - minValue);

            int remaining = count;
            int[] indexArray = new int[count];
            int[] newIndexArray = new int[count];
            int fillIndex = 0;
            for (int i = minValue; i < maxValue; i++)
            {
                indexArray[fillIndex] = i;
                fillIndex++;
            }
            for (int i = 0; i < count; i++)
            {
                // Each pick comes from the first remaining slots, which hold the values not yet taken;
                // the upper bound of Next is exclusive, so every one of them can be picked.
                int freeIndex = random.Next(0, remaining);
                newIndexArray[i] = indexArray[freeIndex];
                // The picked slot is overwritten with the last free value and the free range
                // shrinks by one, so no value is returned twice. Example with 0 to 4: [0,1,2,3];
                // picking slot 1 returns 1 and leaves [0,3,2] free.
                indexArray[freeIndex] = indexArray[remaining - 1];
                remaining--;
            }
            return newIndexArray;
        }

        public static bool CheckUnitIdArrayEqual(int[] contentArray, int[] unitIdArray)
        {
            // Compares position by position, so equal values in a different order count as
            // different; a null array throws.
            if (contentArray.Length != unitIdArray.Length)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < unitIdArray.Length; i++)
                {
                    if (contentArray[i] != unitIdArray[i])
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        public static bool CheckIntArrayInList(List<int[]> list, int[] unitIdArray)
        {
            // A linear scan that stops at the first array equal by length and position; a null or
            // empty list gives false.
            if (list != null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (CheckUnitIdArrayEqual(list[i], unitIdArray))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public static bool CheckIntInArray(List<int> intArray, int targetValue)
        {
            // Returns true on the first equal element; a null or empty list gives false.
            if (intArray != null && intArray.Count > 0)
            {
                for (int i = 0; i < intArray.Count; i++)
                {
                    if (intArray[i] == targetValue)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 提取 Unit id
        /// </summary>
        /// <param name="contents"></param>
        /// <returns></returns>
        public static int[] GetUnitIdArray(ContentInfo[] contents)
        {
            try
            {
                // The output has one unit id per content, in the same order.
                int[] unitIdArray = new int[contents.Length];
                for (int i = 0; i < contents.Length; i++)
                {
                    unitIdArray[i] = contents[i].UnitId;
                }
                return unitIdArray;
            }
            catch
            {
                // Any failure, such as a null array or a null element, reaches the caller as a
                // plain System.Exception rather than the original exception type.
                throw new System.Exception();
            }
        }
        /// <summary>
        /// 验证 unitId 是否相同 - Rule 中的 TileEntity 验证函数
        /// </summary>
        /// <param name="titleContentInfo"></param>
        /// <param name="contentInfo"></param>
        /// <returns></returns>
        public static bool CheckUnitIdEqual(ContentInfo[] titleContentInfo, ContentInfo[] contentInfo)
        {
            // Only UnitId is compared, position by position, so contents at different X or Y with
            // the same unit ids still match; a length mismatch gives false.
            if (contentInfo.Length == titleContentInfo.Length)
            {
                for (int i = 0; i < titleContentInfo.Length; i++)
                {
                    if (titleContentInfo[i].UnitId != contentInfo[i].UnitId)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检查2个是否相同
        /// </summary>
        /// <param name="titleContentInfo"></param>
        /// <param name="contentInfo"></param>
        /// <returns></returns>
        public static bool CheckAllEqual(ContentInfo[] titleContentInfo, ContentInfo[] contentInfo)
        {
            if (contentInfo.Length == titleContentInfo.Length)
            {
                for (int i = 0; i < titleContentInfo.Length; i++)
                {
                    // Unlike the unit-id check, this uses each element's EqualsValue, position by
                    // position.
                    if (!titleContentInfo[i].EqualsValue(contentInfo[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        public static bool CheckUnitIdEqual(ContentInfo[] contentList, int[] unitIdList)
        {
            // The same rule as the ContentInfo[] overload, but against raw ids: equal length and
            // the same UnitId at each index.
            if (contentList.Length != unitIdList.Length)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < unitIdList.Length; i++)
                {
                    if (contentList[i].UnitId != unitIdList[i])
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// 提取地图集合得到 UnitId数组的集合 - 用于打乱算法集合遍历验证的优化
        /// </summary>
        /// <param name="contentsList"></param>
        /// <returns></returns>
        public static List<int[]> GetUnitIdArrayList(List<ContentInfo[]> contentsList)
        {
            List<int[]> unitIdArrayList = new List<int[]>();
            for (int i = 0; i < contentsList.Count; i++)
            {
                // Yields one array per map, in list order; a null map reaches the caller as the
                // generic exception from GetUnitIdArray.
                unitIdArrayList.Add(GetUnitIdArray(contentsList[i]));
            }
            return unitIdArrayList;
        }
        /// <summary>
        /// 验证 集合中是否已经存在此关卡
        /// </summary>
        /// <param name="contentsList"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static bool CheckContentInfoInList(List<ContentInfo[]> contentsList, ContentInfo[] content)
        {
            bool hasSame = false;
            for (int i = 0; i < contentsList.Count; i++)
            {
                // Both arguments are ContentInfo[], so this uses the overload that compares only
                // UnitId by position. The loop keeps going after a match, but the result is the
                // same: true if any map matches, and false for an empty list.
                if (CheckUnitIdEqual(contentsList[i], content))
                {
                    hasSame = true;
                }
            }
            return hasSame;
        }
    }
}
