using Assets.EvneTia.SDK.MapAnalytics;
using System.Collections.Generic;

namespace SelbeRix.Word
{
    /// <summary>
    /// Holds one record per explored path. DeathRate is NoPathCount divided by PathCount.
    /// </summary>
    public class MapAnalyticsResult
    {
        /// <summary>
        /// 解析的地图
        /// </summary>
        public MapInfo MapCloneInfo;
        /// <summary>
        /// 解析出死路的数量
        /// </summary>
        public int NoPathCount;
        /// <summary>
        /// 解析的路径总数
        /// </summary>
        public int PathCount;
        /// <summary>
        /// 卡关率
        /// </summary>
        public float DeathRate;
        /// <summary>
        /// 难度评分
        /// </summary>
        public int HighScore;

        public List<KeyPathRecoder> UseKeyPathRecoderList;
    }
}
