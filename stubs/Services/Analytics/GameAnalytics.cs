// Stand-in for the SelbeRix GameAnalytics facade: no upload here. Its tracker writes each event
// through GTAService's log. Global, since the namespace SelbeRix.Analytics.GameAnalytics also exists.
using SelbeRix.Analytics;
using SelbeRix.Analytics.GTA;
using SelbeRix.App;
using SelbeRix.Common;

public static class GameAnalytics
{
    private static readonly GameTrackService s_trackService = new GameTrackService();
    private static GTAObserver s_gdprObserver;

    /// <summary>
    /// Never null, also before Init.
    /// </summary>
    public static GameTrackService TrackService
    {
        get { return s_trackService; }
    }

    public static void Init(GTAService service, IGameTrackData trackData)
    {
        // Consent changes reach attribution through the observer (registered once).
        if (s_gdprObserver == null)
        {
            s_gdprObserver = new GTAObserver();
            AppService.AddGdprObserver(s_gdprObserver);
        }
    }
}

namespace SelbeRix.Analytics
{
    /// <summary>
    /// The attribution and GDPR-page events of GameAnalytics.TrackService.
    /// </summary>
    public class GameTrackService
    {
        public void LogFirstPlayGame()
        {
            GTAService.Log("first_play_game", string.Empty);
        }

        public void LogPlayGame()
        {
            GTAService.Log("play_game", string.Empty);
        }

        public void LogCompletedRegistration()
        {
            GTAService.Log("completed_registration", string.Empty);
        }

        public void LogCompleteTutorial()
        {
            GTAService.Log("complete_tutorial", string.Empty);
        }

        public void LogRated()
        {
            GTAService.Log("rated", string.Empty);
        }

        public void LogGDPRPageShow(int page)
        {
            GTAService.Log("gdpr_page_show", "page=" + page);
        }

        public void LogGDPRPageAnswer(int page, bool accepted)
        {
            GTAService.Log("gdpr_page_answer", "page=" + page + ", accepted=" + accepted);
        }
    }
}
