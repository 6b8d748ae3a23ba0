/*
 * Finds every place a given key can be read on the board by depth-first search. CalcHints stores
 * the key, map and direction flag, then starts FindKey at entrance contents holding the first unit
 * id. Each partial path is extended to neighbouring Normal contents that hold the next unit id and
 * are not already in the path. Each branch has its own array in HintKeys, and an array is removed
 * when its search reaches a step with no candidates. CalcHints does not clear HintKeys, so results
 * from earlier calls remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SelbeRix.Word.WordMJ
{
    /// <summary>
    /// 钥匙查找器
    /// </summary>
    public class WordMJHintTools
    {
        /// <summary>
        /// 结果集
        /// </summary>
        public List<ContentInfo[]> HintKeys;

        /// <summary>
        /// 需要找的钥匙
        /// </summary>
        private int[] _unitIds = null;

        /// <summary>
        /// 地图信息
        /// </summary>
        private MapInfo _mapInfo;

        /// <summary>
        /// 是否8方向查找
        /// </summary>
        private bool _isWay8;

        /// <summary>
        /// 构造函数
        /// </summary>
        public WordMJHintTools()
        {
            HintKeys = new List<ContentInfo[]>();
        }

        /// <summary>
        /// 计算提示钥匙
        /// </summary>
        /// <param name="unitIds">要找的钥匙</param>
        /// <param name="mapInfo">地图信息</param>
        /// <param name="isWay8">是否8方向查找</param>
        public void CalcHints(int[] unitIds, MapInfo mapInfo, bool isWay8)
        {
            _mapInfo = mapInfo;
            _unitIds = unitIds;
            _isWay8 = isWay8;
            FindKey(0, null, null);
        }

        /// <summary>
        /// 递归查找钥匙
        /// </summary>
        public void FindKey(int index, ContentInfo curContentInfo, ContentInfo[] nowKey)
        {
            // Past the last unit id the path is complete, and its array stays in HintKeys.
            if (index > _unitIds.Length - 1)
            {
                return;
            }
            List<ContentInfo> candidates = new List<ContentInfo>();
            if (curContentInfo == null)
            {
                // The first character must be an entrance content.
                candidates = _mapInfo.CurrentMapContentList.FindAll(t => t.UnitId == _unitIds[index] && t.TypeId == (int)TypeContent.Entrance);
            }
            else
            {
                // Later characters must be Normal and must not already appear in the same path.
                candidates = _mapInfo.CurrentMapContentList.FindAll(t => t.UnitId == _unitIds[index] && !nowKey.Contains(t) && t.TypeId == (int)TypeContent.Normal);
                // Limits the candidates to the grid neighbours of the previous content.
                candidates = Option8(_isWay8, curContentInfo, candidates);
            }
            if (candidates == null || !(candidates.Count > 0))
            {
                // A dead end removes this branch's array; at index 0 nowKey is null, so nothing is
                // removed.
                HintKeys.Remove(nowKey);
                return;
            }
            if (index == 0)
            {
                for (int i = 0; i < candidates.Count; i++)
                {
                    // Each entrance starts its own array. For a one-character key that array is
                    // already complete, and no recursion follows.
                    ContentInfo[] key = new ContentInfo[_unitIds.Length];
                    key[0] = candidates[i];
                    HintKeys.Add(key);
                    if (index < _unitIds.Length - 1)
                    {
                        FindKey(index + 1, candidates[i], key);
                    }
                }
            }
            else
            {
                for (int i = 0; i < candidates.Count; i++)
                {
                    if (candidates[i].TypeId == (int)TypeContent.Entrance)
                    {
                        continue;
                    }
                    // The first candidate continues in the existing array, and each other
                    // candidate gets a new array holding a copy of the prefix. Example: for a
                    // three-character key with entrance E and neighbours A and B for the second
                    // character, A goes into E's array as [E, A, null] and B gets a new array [E,
                    // B, null].
                    if (i == 0)
                    {
                        //在cur上添加
                        nowKey[index] = candidates[i];
                        FindKey(index + 1, candidates[i], nowKey);
                    }
                    else
                    {
                        ContentInfo[] branchKey = new ContentInfo[_unitIds.Length];

                        //新生产一个基础上添加
                        for (int j = 0; j < index; j++)
                        {
                            branchKey[j] = nowKey[j];
                        }
                        branchKey[index] = candidates[i];
                        HintKeys.Add(branchKey);
                        FindKey(index + 1, candidates[i], branchKey);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the candidates adjacent to cur on a grid whose rows are offset by parity.
        /// Neighbours are X±1 on the same row and Y±1 in the same column, plus the diagonals at X−1
        /// on an even row or at X+1 on an odd row. Example: from (3,2) the neighbours are (2,2),
        /// (4,2), (3,1), (3,3), (2,1) and (2,3).
        /// </summary>
        private List<ContentInfo> Option8(bool isWay8, ContentInfo cur, List<ContentInfo> contentList)
        {
            if (contentList != null && contentList.Count > 0)
            {
                if (cur != null)
                {
                    List<ContentInfo> retList = new List<ContentInfo>();
                    for (int i = 0; i < contentList.Count; i++)
                    {
                        //检查 位置相等
                        if (cur.X == contentList[i].X && cur.Y == contentList[i].Y)
                        {
                            // A candidate at cur's own position is never a neighbour.
                            continue;
                        }
                        //左右
                        if (cur.Y == contentList[i].Y && Math.Abs(cur.X - contentList[i].X) == 1)
                        {
                            retList.Add(contentList[i]);
                        }
                        if (cur.Y % 2 == 0) //如果你是偶数
                        {
                            if (cur.X == contentList[i].X && Math.Abs(cur.Y - contentList[i].Y) == 1 || //上下方
                                (cur.X - contentList[i].X == 1 && cur.Y - contentList[i].Y == -1) || // 左侧斜向
                                (cur.X - contentList[i].X == 1 && cur.Y - contentList[i].Y == 1))// 左侧斜向
                            {
                                retList.Add(contentList[i]);
                            }
                        }
                        else // 如果你是奇数的话
                        {
                            if (cur.X == contentList[i].X && Math.Abs(cur.Y - contentList[i].Y) == 1 || //上下方
                                (cur.X - contentList[i].X == -1 && cur.Y - contentList[i].Y == -1) ||// 右侧斜向
                                (cur.X - contentList[i].X == -1 && cur.Y - contentList[i].Y == 1))// 右侧斜向
                            {
                                retList.Add(contentList[i]);
                            }
                        }
                    }
                    return retList;
                }
                else return null;
            }
            else
            {
                // Empty or null input yields null, which FindKey treats as a dead end.
                return null;
            }

        }
    }
}
