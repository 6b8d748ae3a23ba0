/*
 * Explores every order in which hinted keys can be played on a map, depth first, and records each
 * order as a list of tile groups. StartUseKey asks ExtendMapInfo.Hint for the playable groups and
 * applies each one to its own clone of the map. The first group continues on this recorder. Each
 * other group is handed to a new recorder that shares the same registry list. A branch that runs
 * out of hints while tiles remain is flagged with isNokey.
 */
using SelbeRix.Word;
using SelbeRix.Word.WordMJ;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.EvneTia.SDK.MapAnalytics
{
    public class KeyPathRecoder
    {
        private MapInfo CurrentMapInfo
        { get; set; }
        /// <summary>
        /// Set only when a branch has no hint left but the map still holds tiles.
        /// </summary>
        public bool isNokey = false;
        /// <summary>
        /// Counts the keys applied along this recorder's path.
        /// </summary>
        public int step = 0;
        public List<ContentInfo[]> keyPathList = null;
        /// <summary>
        /// Passed in by the constructor rather than copied, so every recorder in one exploration
        /// appends to the same list, and its size caps the whole search.
        /// </summary>
        public List<KeyPathRecoder> UseKeyPathRecoderList = new List<KeyPathRecoder>();
        public bool stop = false;
        public KeyPathRecoder(MapInfo mapInfo, List<KeyPathRecoder> useKeyPathRecoderList, int step, List<ContentInfo[]> keyPath)
        {
            keyPathList = keyPath;
            this.step = step;
            CurrentMapInfo = mapInfo;
            UseKeyPathRecoderList = useKeyPathRecoderList;
        }

        public void StartUseKey(MapInfo currentMap)
        {
            // Once more than 100 branch recorders exist, exploration stops and the current path is
            // kept as it is.
            if (UseKeyPathRecoderList.Count > 100)
            {
                return;
            }
            var hints = ExtendMapInfo.Hint(currentMap);
            if (hints != null && hints.Count > 0)
            {
                // The snapshot is taken before the first hint is followed, because that branch
                // appends to keyPathList and increments step as it recurses. Later branches
                // restart from this copy with stepBeforeHint + 1. For example, with path [A], step
                // 1 and hints B and C, this recorder goes on with [A,B,...] while a new recorder
                // starts at [A,C] with step 2.
                var pathBeforeHint = keyPathList.ToList();
                int stepBeforeHint = step;
                for (int i = 0; i < hints.Count; i++)
                {

                    var branchMap = (MapInfo)(currentMap.Clone());
                    try
                    {
                        if (i == 0)
                        {
                            UseKey(branchMap, hints[i]);
                            keyPathList.Add(hints[i]);
                            step++;
                            StartUseKey(branchMap);
                        }
                        else
                        {
                            UseKey(branchMap, hints[i]);
                            var branchPath = pathBeforeHint.ToList();
                            branchPath.Add(hints[i]);
                            KeyPathRecoder keyPathRecoder = new KeyPathRecoder(branchMap, UseKeyPathRecoderList, stepBeforeHint + 1, branchPath);
                            UseKeyPathRecoderList.Add(keyPathRecoder);
                            keyPathRecoder.StartUseKey(branchMap);

                        }
                    }
                    catch (Exception e)
                    {
                        // A failing branch is logged and skipped, and the remaining hints are
                        // still tried.
                        Debug.Log("Exceptiom " + e.Message);
                    }
                }
            }
            else
            {
                // A map emptied by the last key counts as a finished path, not a dead end.
                if (currentMap.CurrentMapContentList != null && currentMap.CurrentMapContentList.Count > 0)
                {
                    isNokey = true;
                }
            }
        }

        void UseKey(MapInfo map, ContentInfo[] word)
        {
            // The first matching unused key supplies the unit ids that are marked below.
            int[] keyUnitIds = ExtendMapInfo.GetKeyInUnusedKeys(map, word)[0];
            RemoveMap(map, word);
            if (map.Keys != null && map.Keys.Count > 0)
            {
                for (int ii = 0; ii < map.Keys.Count; ii++)
                {
                    // Every key with equal unit ids is marked Used, not just the first one.
                    if (WordMJTools.CheckUnitIdArrayEqual(map.Keys[ii].UnitIds, keyUnitIds))
                    {
                        map.Keys[ii].State = KeyState.Used;
                    }
                }
            }
        }
        void RemoveMap(MapInfo map, ContentInfo[] word)
        {
            for (int ii = 0; ii < word.Length; ii++)
            {
                for (int jj = 0; jj < map.CurrentMapContentList.Count; jj++)
                {
                    // Tiles are matched by grid position, not by id.
                    if (word[ii].X == map.CurrentMapContentList[jj].X && word[ii].Y == map.CurrentMapContentList[jj].Y)
                    {
                        map.CurrentMapContentList.Remove(map.CurrentMapContentList[jj]);
                    }
                }
            }
        }

    }
}
