/*
 * Animates the pack progress bar and reward box on the level summary dialog. InitData must run
 * first: it finds the dialog on the same object, sets the bar to the progress before this level
 * and stores the fill after it. Action then runs DoChange, which tweens the bar and, when the
 * level finishes the pack, opens the box.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using SelbeRix.Utils;

public class LevelSummaryEffect : MonoBehaviour {
    LevelSummaryDialog view;

    public Image progressImg;
    float newFillAmount;
    int newIndex;


    public Animation girlAnim;
    public GameObject rewardThings;
    public GameObject zhiPian ;

    public Image boxCover;
    public Image boxBody;
    public GameObject progressLayer;
    public GameObject rewardLayer;
    public void InitData()
    {
        view = GetComponent<LevelSummaryDialog>();

        float fillAmount = 0;

        int levelCount = DictLevelMgr.GetDictLevelListByPackID(Singleton<LevelDataMgr>.Instance.CurDictPack.id).Count;

        if (DictLevelMgr.GetLevelIndexInPack(Singleton<LevelDataMgr>.Instance.CurrentLevelID) == 0)
        {
            fillAmount = 0;
        }
        else
        {
            int levelIndex = DictLevelMgr.GetLevelIndexInPack(Singleton<LevelDataMgr>.Instance.CurrentLevelID);
            // The index is zero-based in the pack: in a 25-level pack, index 4 starts the bar at
            // 0.16 and newIndex 5 targets 0.2; index 24 targets 1.
            fillAmount = (float)levelIndex / levelCount;
        }

        newIndex = DictLevelMgr.GetLevelIndexInPack(Singleton<LevelDataMgr>.Instance.CurrentLevelID) + 1;
        newFillAmount = (float)newIndex / levelCount;

        progressImg.fillAmount = fillAmount;
        rewardThings.SetActive(false);

        // Both layers stay hidden unless the current level is the top level.
        if (!Singleton<LevelDataMgr>.Instance.IsTopLevel())
        {
            rewardLayer.SetActive(false);
            progressLayer.SetActive(false);
        }

    }


    public void Action() {

         StartCoroutine(DoChange());    
    }

    IEnumerator DoChange()
    {
        yield return new WaitForSeconds(1);
        AudioUtils.PlayLongSound(Audios.jiesuan_taiyang.ToString());
        view.UpdateByViewVO();
        progressImg.DOFillAmount(newFillAmount, 0.5f);
        // newIndex / levelCount is exactly 1 when this level finishes the pack, and below 1 on any
        // earlier level. The box opens only when this level finishes the pack.
        if (newFillAmount >= 1f)
        {
            yield return new WaitForSeconds(0.5f);
            // Clearing the materials puts both box images back on the default UI material just
            // before the open animation.
            boxCover.material = null;
            boxBody.material = null;
            zhiPian.SetActive(true);

            girlAnim.CrossFade("Ani_box_TG_open");
            yield return new WaitForSeconds(2);
            // Rewards fade in only on the first pass of the level.
            if (view.IsPassLevelFirstTime)
            {
                GameUtils.GraduallyShow(rewardThings, 0.5f) ;
            }
           
        }
    }
}
