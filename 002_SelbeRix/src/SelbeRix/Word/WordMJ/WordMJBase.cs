/*
 * Holds the current board and applies a player's selection to it. UseKey checks the selected tiles
 * with TryUseKey and pushes a clone of the map onto an undo stack. It then logs the key, marks
 * matching keys Used and removes the picked contents. GoBack pops that stack, while GoToMap
 * replaces the map and empties the stack. ShuffleMap clears the board and history and calls the
 * virtual CreateMap, which a subclass overrides to refill the board.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SelbeRix.Word.WordMJ
{
    public class WordMJBase
    {
        /// <summary>
        /// 当前地图
        /// </summary>
        public MapInfo CurrentMapInfo { get; protected set; }

        /// <summary>
        /// 用于游戏逻辑
        /// </summary>
        public MapInfo CurrentMapInfoClone { get; protected set; }

        internal void SetCurrentMap(MapInfo mapInfo)
        {
            CurrentMapInfo = mapInfo;
            // The clone is taken once here; UseKey, GoBack and GoToMap change only CurrentMapInfo
            // and leave this copy as it was.
            CurrentMapInfoClone = (MapInfo)CurrentMapInfo.Clone();
        }

        /// <summary>
        /// 使用钥匙，成功则更新地图
        /// </summary>
        public bool UseKey(TileInfo[] tiles)
        {
            if (TryUseKey(tiles))
            {
                // 备份
                SaveBack();
                // Contents and unit ids are read before UpdateMapContent removes these tiles from
                // the content list.
                ContentInfo[] pickContent = ExtendMapInfo.GetContentInMap(CurrentMapInfo, tiles);
                int[] key = ExtendMapInfo.GetUnitIdArray(CurrentMapInfo, tiles);
                // 记录使用的关卡路径
                UpdateKeyState(key);
                // 地图更新
                UpdateMapContent(pickContent);
                return true;
            }
            else
            {
                return false;
            }
        }

        private void UpdateKeyState(int[] key)
        {
            // The selected unit ids are appended to the step log before any key state changes.
            CurrentMapInfo.StepUsedKeyList.Add(key);
            if (CurrentMapInfo.Keys != null && CurrentMapInfo.Keys.Count > 0)
            {
                for (int j = 0; j < CurrentMapInfo.Keys.Count; j++)
                {
                    // Every key whose unit ids equal the selection is marked Used, so one
                    // selection consumes two keys with the same characters.
                    if (WordMJTools.CheckUnitIdArrayEqual(CurrentMapInfo.Keys[j].UnitIds, key))
                    {
                        CurrentMapInfo.Keys[j].State = KeyState.Used;
                    }
                }
            }
        }

        /// <summary>
        /// 检查使用的字是否符合关卡钥匙的字
        /// </summary>
        public bool TryUseKey(int[] trykey)
        {
            // Only Unused keys count; a sequence equal to an already used key returns false.
            for (int i = 0; i < CurrentMapInfo.Keys.Count; i++)
            {
                if (CurrentMapInfo.Keys[i].State == KeyState.Unused)
                {
                    if (WordMJTools.CheckUnitIdArrayEqual(trykey, CurrentMapInfo.Keys[i].UnitIds))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 检查tileInfo是否满足钥匙。
        /// 如果tileInfo的第一个不是入口，则不满足；如果剩下的有入口，也不满足
        /// 判断方式：必须要有一个入口，除入口外上下两两相邻
        /// </summary>
        public bool TryUseKey(TileInfo[] tileInfo)
        {
            // The path shape is checked first, so a correct word selected along an invalid path
            // still fails.
            if (CheckKeyHeaderAndBody(tileInfo))
            {
                for (int i = 0; i < CurrentMapInfo.Keys.Count; i++)
                {
                    if (CurrentMapInfo.Keys[i].State == KeyState.Unused)
                    {
                        int[] key = ExtendMapInfo.GetUnitIdArray(CurrentMapInfo, tileInfo);
                        if (WordMJTools.CheckUnitIdArrayEqual(key, CurrentMapInfo.Keys[i].UnitIds))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A selection passes when the board has content, the first tile is an entrance, no later
        /// tile is an entrance, and each tile neighbours the previous one on the staggered grid.
        /// </summary>
        public bool CheckKeyHeaderAndBody(TileInfo[] tileInfo)
        {
            if (CurrentMapInfo.CurrentMapContentList != null && CurrentMapInfo.CurrentMapContentList.Count > 0 && tileInfo != null && tileInfo.Length > 0)
            {
                for (int i = 0; i < tileInfo.Length; i++)
                {
                    // Content is found by position; two contents at the same position make
                    // SingleOrDefault throw.
                    var content = CurrentMapInfo.CurrentMapContentList.SingleOrDefault(t => t.X == tileInfo[i].X && t.Y == tileInfo[i].Y);
                    //第一个不是入口
                    if (i == 0)
                    {
                        if (content.TypeId != (int)TypeContent.Entrance)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        //除入口外其他有入口
                        if (content.TypeId == (int)TypeContent.Entrance)
                        {
                            return false;
                        }
                    }
                    if (i > 0)
                    {
                        var prevContent = CurrentMapInfo.CurrentMapContentList.SingleOrDefault(t => t.X == tileInfo[i - 1].X && t.Y == tileInfo[i - 1].Y);
                        if (Mathf.Abs(content.X - prevContent.X) <= 1 && Mathf.Abs(content.Y - prevContent.Y) <= 1)
                        {
                            // Rejects diagonal steps that are not neighbours when rows are offset
                            // by parity. Arriving on an even row, X may not drop by one; arriving
                            // on an odd row, X may not rise by one. From (3,1), a step to (2,2) is
                            // rejected and a step to (4,2) is accepted, matching the six
                            // neighbours used by the hint search.
                            if (content.X - prevContent.X == -1 && content.Y - prevContent.Y == -1 && content.Y % 2 == 0 ||
                                (content.X - prevContent.X == -1 && content.Y - prevContent.Y == 1 && content.Y % 2 == 0) ||
                                (content.X - prevContent.X == 1 && content.Y - prevContent.Y == 1 && content.Y % 2 != 0) ||
                                (content.X - prevContent.X == 1 && content.Y - prevContent.Y == -1 && content.Y % 2 != 0))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // Tiles more than one step apart in X or Y break the chain.
                            return false;
                        }
                    }
                }
                return true;
            }
            else
            {
                // An empty board, or an empty or null selection, is never a valid key.
                return false;
            }
        }


        private void UpdateMapContent(ContentInfo[] pickContent)
        {
            // Each picked content removes the board content at the same position.
            for (int i = 0; i < pickContent.Length; i++)
            {
                for (int j = 0; j < CurrentMapInfo.CurrentMapContentList.Count; j++)
                {
                    if (pickContent[i].X == CurrentMapInfo.CurrentMapContentList[j].X &&
                        pickContent[i].Y == CurrentMapInfo.CurrentMapContentList[j].Y)
                    {
                        CurrentMapInfo.CurrentMapContentList.Remove(CurrentMapInfo.CurrentMapContentList[j]);
                    }
                }
            }
        }
        /// <summary>
        /// 创建地图
        /// </summary>
        /// <param name="shuffleNoKeyRateMin">无钥匙关卡率随机范围最小值</param>
        /// <param name="shuffleNoKeyRateMax">无钥匙关卡率随机范围最大值</param>
        /// <param name="isTemplate">是否使用模板</param>
        public virtual void CreateMap(float shuffleNoKeyRateMin = 0, float shuffleNoKeyRateMax = 1, bool isTemplate = false)
        {

            
        }

        /// <summary>
        /// 洗牌
        /// </summary>
        /// <param name="isTemplate">是否使用模板填充</param>
        public void ShuffleMap(float shuffleNoKeyRateMin, float shuffleNoKeyRateMax, int shuffleCount, bool isTemplate = false)
        {
            // Resets the shuffle bookkeeping that subclass CreateMap implementations use.
            ShuffleCount = shuffleCount;
            CurrentShuffleAvgRate = 1f;
            ShuffleTryMapGTA = null;
            ShuffleTryMapInfo = null;
            // Undo history and the used-key log are discarded because they describe the board
            // being replaced.
            _goBackList.Clear();
            if (CurrentMapInfo.StepUsedKeyList != null)
            {
                CurrentMapInfo.StepUsedKeyList.Clear();
            }
            // The board starts empty, but key states are not reset, so a CreateMap that skips Used
            // keys refills only the unsolved ones.
            CurrentMapInfo.CurrentMapContentList = new List<ContentInfo>();
            CreateMap(shuffleNoKeyRateMin, shuffleNoKeyRateMax, isTemplate);
        }

        /// <summary>
        /// 清理数据 GC
        /// </summary>
        public virtual void Clear()
        {
            // After Clear, members that read CurrentMapInfo fail until a map is set again.
            CurrentMapInfo = null;
            _goBackList.Clear();
        }
        protected int ShuffleCount;
        protected float CurrentShuffleAvgRate = 1f;
        protected MapInfo ShuffleTryMapInfo;
        protected MapAnalyticsResult ShuffleTryMapGTA;


        /// <summary>
        /// Each entry is a clone that UseKey pushes before its move, so popping restores the board
        /// as it was before that move.
        /// </summary>
        private Stack<MapInfo> _goBackList = new Stack<MapInfo>();
        //备份当前地图
        void SaveBack()
        {
            _goBackList.Push((MapInfo)CurrentMapInfo.Clone());
        }

        public void GoToMap(MapInfo mapInfo)
        {
            _goBackList.Clear();
            // The given map is cloned, so later moves do not affect the caller's object. The undo
            // history is cleared because it belonged to the previous board.
            CurrentMapInfo = (MapInfo)mapInfo.Clone();

        }

        /// <summary>
        /// 倒退
        /// </summary>
        public bool GoBack()
        {
            // With nothing to undo, the map is left as it is and false is returned.
            if (_goBackList != null && _goBackList.Count > 0)
            {
                CurrentMapInfo = _goBackList.Pop();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取当前地图内容字符串
        /// </summary>
        public string GetCurrentMapString()
        {
            // Turns the current content list into a string through WordMJTools.
            return WordMJTools.ConvertLevelContentToString(CurrentMapInfo.CurrentMapContentList);
        }
    }
}
