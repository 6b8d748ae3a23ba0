using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using SelbeRix.App;
using SelbeRix.Common;
using SelbeRix.Utils;
public class DailyPuzzleScreen : BaseView {
    private void Awake()
    {
    }

    /// <summary>
    /// On start this screen opens the daily summary dialog with the current monthly star count,
    /// zero stars earned, and a win flag.
    /// </summary>
    private void Start()
    {
        int startStar = Singleton<DailyPuzzleMgr>.Instance.GetCurrentMonthlyStar();
        int getStar = 0;
        Hashtable ht = new Hashtable();
        ht["daily_star_start"] = startStar;
        ht["daily_star_get"] = getStar;
        ht["daily_is_win"] = true;
        GameViewMgr.Instance.PopupDialogByDef(GameViewMgr.DailySummaryDialog, ht);
    }

    //call it when the screen appear or reappear
    public override void RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();
        // Entering finishes only after the screen transition effect calls back.
        ScreenTransitEffect.TransitScreen(false, () => {
            OnEnterAnimationOver();
        });
    }

    //play transit screen before do animation out
    public override void RunAnimationOnExit()
    {
        base.RunAnimationOnExit();
        ScreenTransitEffect.TransitScreen(true, () => {
            OnExitAnimationOver();
        });
    }

    //Call by transit screen effect after the animation out playback is over
    public override void OnEnterAnimationOver()
    {
        base.OnEnterAnimationOver();
    }

    public override void AddFocusBlock()
    {
        base.AddFocusBlock();
        // Adds a CanvasGroup if none exists, so blocking works without one set up in the prefab.
        var cg = GameUtils.GetAddComponent<CanvasGroup>(this.gameObject);
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    //return value is indicate chane active state or not
    public override bool RemoveFocusBlock()
    {
        if (base.RemoveFocusBlock())
        {
            var cg = GameUtils.GetAddComponent<CanvasGroup>(this.gameObject);
            cg.interactable = true;
            cg.blocksRaycasts = true;
        }
        return this.IsFocused;
    }
}
