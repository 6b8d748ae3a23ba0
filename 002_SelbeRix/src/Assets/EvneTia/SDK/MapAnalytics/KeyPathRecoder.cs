using SelbeRix.Word;
using SelbeRix.Word.WordMJ;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.EvneTia.SDK.MapAnalytics
{
    /// <summary>
    /// One explored path of applied hints. Recorders spawned during exploring share one list, and
    /// its size also bounds the search.
    /// </summary>
    public class KeyPathRecoder
    {
        private MapInfo CurrentMapInfo
        { get; set; }
        public bool isNokey = false;
        public int step = 0;
        public List<ContentInfo[]> keyPathList = null;
        public List<KeyPathRecoder> UseKeyPathRecoderList = new List<KeyPathRecoder>();
        public bool stop = false;
        public KeyPathRecoder(MapInfo mapInfo, List<KeyPathRecoder> useKeyPathRecoderList, int step, List<ContentInfo[]> keyPath)
        {
            keyPathList = keyPath;
            this.step = step;
            CurrentMapInfo = mapInfo;
            UseKeyPathRecoderList = useKeyPathRecoderList;
        }

        /// <summary>
        /// Depth-first over hints: the first hint extends this recorder's own path and step, and
        /// every other hint starts a new recorder. Returns at once when the shared list holds more
        /// than 100 recorders.
        /// </summary>
        public void StartUseKey(MapInfo currentMap)
        {
            if (UseKeyPathRecoderList.Count > 100)
            {
                return;
            }
            var keypath = ExtendMapInfo.Hint(currentMap);
            if (keypath != null && keypath.Count > 0)
            {
                // Snapshot taken before the first hint changes keyPathList and step, so sibling
                // branches start from the same point.
                var keyList1 = keyPathList.ToList();
                int step1 = step;
                for (int i = 0; i < keypath.Count; i++)
                {

                    // Each hint works on its own clone, so branches never see each other's
                    // removals.
                    var map1 = (MapInfo)(currentMap.Clone());
                    try
                    {
                        if (i == 0)
                        {
                            UseKey(map1, keypath[i]);
                            keyPathList.Add(keypath[i]);
                            step++;
                            StartUseKey(map1);
                        }
                        else
                        {
                            UseKey(map1, keypath[i]);
                            var step2 = step1 + 1;
                            var keyList = keyList1.ToList();
                            keyList.Add(keypath[i]);
                            KeyPathRecoder keyPathRecoder = new KeyPathRecoder(map1, UseKeyPathRecoderList, step2, keyList);
                            UseKeyPathRecoderList.Add(keyPathRecoder);
                            keyPathRecoder.StartUseKey(map1);

                        }
                    }
                    catch (Exception ee)
                    {
                        // A failing branch is logged and the remaining hints are still tried.
                        Debug.Log("Exceptiom " + ee.Message);
                    }
                }
            }
            else
            {
                // No hint while tiles remain marks this path as stuck.
                if (currentMap.CurrentMapContentList != null && currentMap.CurrentMapContentList.Count > 0)
                {
                    isNokey = true;
                }
            }
        }

        void UseKey(MapInfo map1, ContentInfo[] keypath)
        {
            int[] keyTilesArray = ExtendMapInfo.GetKeyInUnusedKeys(map1, keypath)[0];
            RemoveMap(map1, keypath);
            if (map1.Keys != null && map1.Keys.Count > 0)
            {
                for (int ii = 0; ii < map1.Keys.Count; ii++)
                {
                    // Every key with matching unit ids is marked used, not only the first one.
                    if (WordMJTools.CheckUnitIdArrayEqual(map1.Keys[ii].UnitIds, keyTilesArray))
                    {
                        map1.Keys[ii].State = KeyState.Used;
                    }
                }
            }
        }
        void RemoveMap(MapInfo map1, ContentInfo[] keypath)
        {
            for (int ii = 0; ii < keypath.Length; ii++)
            {
                for (int jj = 0; jj < map1.CurrentMapContentList.Count; jj++)
                {
                    if (keypath[ii].X == map1.CurrentMapContentList[jj].X && keypath[ii].Y == map1.CurrentMapContentList[jj].Y)
                    {
                        map1.CurrentMapContentList.Remove(map1.CurrentMapContentList[jj]);
                    }
                }
            }
        }

    }
}
