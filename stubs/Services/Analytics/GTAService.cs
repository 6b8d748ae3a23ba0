// Stand-in for the SelbeRix GTA analytics service: no upload here. Every event is written to the log
// (Debug.Log) as "[GTA] <event> <details>"; nothing throws.
using System.Collections.Generic;
using System.Text;
using SelbeRix.Common;
using UnityEngine;

namespace SelbeRix.Analytics.GTA
{
    public class GTAService
    {
        public void LogEvent(string eventId, Dictionary<ParamKey, string> p)
        {
            StringBuilder sb = new StringBuilder("{");
            if (p != null)
            {
                foreach (KeyValuePair<ParamKey, string> kv in p)
                {
                    if (sb.Length > 1)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(kv.Key).Append('=').Append(kv.Value);
                }
            }
            Log(eventId, sb.Append('}').ToString());
        }

        /// <summary>
        /// The one log line of every analytics event (GTAForWord and GameAnalytics write here too).
        /// </summary>
        internal static void Log(string eventId, string details)
        {
            Debug.Log("[GTA] " + eventId + " " + details);
        }
    }

    /// <summary>
    /// The word-game level events.
    /// </summary>
    public static class GTAForWord
    {
        public static void LogLevelStuck()
        {
            GTAService.Log("level_stuck", string.Empty);
        }

        public static void LogLevelShuffle(LevelShuffleType type)
        {
            GTAService.Log("level_shuffle", "type=" + type);
        }

        public static void LogLevelBegin(int levelId, LevelBeginType type, string coinCount)
        {
            GTAService.Log("level_begin", "level=" + levelId + ", type=" + type + ", coin=" + coinCount);
        }

        public static void LogLevelEnd(LevelEndType type, string coinCount, string timeInfo)
        {
            GTAService.Log("level_end", "type=" + type + ", coin=" + coinCount + ", time=" + timeInfo);
        }
    }
}

namespace SelbeRix.Analytics
{
    public enum LevelBeginType
    {
        FirstBegin,
        Retry,
        ManualResume
    }

    public enum LevelEndType
    {
        Win,
        backupScreen,
        back,
        Quit
    }

    public enum LevelShuffleType
    {
        byYou,
        ByMeAndSawAds,
        ByMeAndSpendCoin,
        ByAuto,
        byNoSolutionSawAds,
        byNoSolutionSpendCoin,
        AfterPassLevel
    }
}

namespace SelbeRix.Analytics.Adjust
{
    /// <summary>
    /// Stand-in for the Adjust attribution service: no upload here.
    /// </summary>
    public static class GTAAdjustService
    {
        public static void GdprForgetMe()
        {
            GTA.GTAService.Log("adjust_gdpr_forget_me", string.Empty);
        }
    }
}

// Named only by a `using` of the SDK piece 004/GTAObserver.cs.
namespace SelbeRix.Analytics.Facebook
{
}

namespace SelbeRix.Common
{
    /// <summary>
    /// The game state the analytics facade reads (implemented by the game's GameTrackData).
    /// </summary>
    public interface IGameTrackData
    {
        int CurLevel { get; }
        int MaxLevel { get; }
        string FacebookId { get; }
        string CurrentScreen { get; }
        string PreviousScreen { get; }
        string ViewFrom { get; }
        string ItemInfo { get; }
        string TokenCoinInfo { get; }
    }
}
