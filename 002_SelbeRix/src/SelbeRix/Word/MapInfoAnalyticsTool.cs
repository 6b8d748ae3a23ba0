/*
 * Analyses a level map by replaying it on a clone. The constructor copies the map and starts a
 * root KeyPathRecoder on it. GetResult then counts the recorders in the shared list that ended
 * with no key. The result carries the clone, the recorder list, the dead-end count, the total
 * count and the ratio of the two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.EvneTia.SDK.MapAnalytics;

namespace SelbeRix.Word
{
    public class MapInfoAnalyticsTool
    {
        public MapInfo MapCloneInfo { get; private set; }

        public List<KeyPathRecoder> UseKeyPathRecoderList;

        public MapInfoAnalyticsTool(MapInfo mapTarget)
        {
            this.UseKeyPathRecoderList = new List<KeyPathRecoder>();
            // The analysis runs on the copy returned by Clone, not on mapTarget.
            this.MapCloneInfo = (MapInfo)mapTarget.Clone();
            InitStartAnalytics();
        }
        /// <summary>
        /// 开始解析
        /// </summary>
        void InitStartAnalytics()
        {
            var hintList = MapCloneInfo.Hint();
            // The recorder is given UseKeyPathRecoderList itself, so it works on the same list
            // that GetResult later counts.
            KeyPathRecoder mapRecoderKeyPath = new KeyPathRecoder(MapCloneInfo, UseKeyPathRecoderList, 0, new List<ContentInfo[]>());
            this.UseKeyPathRecoderList.Add(mapRecoderKeyPath);
            mapRecoderKeyPath.StartUseKey(MapCloneInfo);
        }


        /// <summary>
        /// 获取结果
        /// </summary>
        /// <returns></returns>
        public MapAnalyticsResult GetResult()
        {
            MapAnalyticsResult result = new MapAnalyticsResult();

            result.MapCloneInfo = this.MapCloneInfo;
            // HighScore is set to a fixed 100 here and does not come from the paths.
            result.HighScore = 100;
            int noPath = 0;
            for (int i = 0; i < UseKeyPathRecoderList.Count; i++)
            {
                if (UseKeyPathRecoderList[i].isNokey)
                {
                    noPath++;
                }
            }
            result.NoPathCount = noPath;
            result.PathCount = UseKeyPathRecoderList.Count;
            // Dead ends divided by all recorders; for example, 3 dead ends among 12 recorders give
            // 0.25.
            result.DeathRate = (float)noPath / UseKeyPathRecoderList.Count;
            result.UseKeyPathRecoderList = this.UseKeyPathRecoderList;
            return result;
        }
    }
}
