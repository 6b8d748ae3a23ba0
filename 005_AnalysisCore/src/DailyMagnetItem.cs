/*
 * Drives one magnet reward row in a daily summary. InitMagnetItemData sets the icons and reward
 * text, stores the item data in curData, and shows its state and progress at once. After that,
 * DoProgressAnim tweens the bar and counter to a new count, and ChangeState cross-fades the icons
 * and texts from locked to unlocked or from unlocked to collected. Both animations update curData
 * when their tweens finish, so curData is the starting point for the next call, and
 * InitMagnetItemData must run first to fill it.
 */
using DG.Tweening;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;

public class DailyMagnetItem : MonoBehaviour
{
    public Image lockIcon;
    public Image unlockIcon;
    public Image getIcon;
    public Text goldReward;
    public Transform coinTf;


    public GameObject goldGroup;
    public Text progress;
    public Image progressBar;
    public Text detailDesc;

    //补充动画效果
    public CanvasGroup detailProgress;   //里面包括coinrect和progresssrect
    public Color detailFadeColor;            //fading时候文本的颜色，要淡一点
    public Color detailNormalColor;          //非fading时候文本的颜色，要正常

    //分解层级与需求
    //1.原文本需要渐变后置灰 原icon需要渐变消失 新icon需要改变添加新相同icon 这两个icon都有渐变效果
    private DailySummaryDialog.MagnetItemData curData;
    /// <summary>
    /// Duration in seconds of each cross-fade in ChangeState; progressIncreaseTime is the duration
    /// of the counter tween.
    /// </summary>
    private float changeStateTime = 0.3f;
    private float progressIncreaseTime = 0.5f;

    /// <summary>
    /// Switches at once to the look of tempData.state. Collected shows the collected text and the
    /// get icon, unlocked shows the progress group and the unlock icon, and locked shows the locked
    /// text and the lock icon. Any other state hides all texts and icons and empties the bar. When
    /// needSetGold is false the gold group is left as it is, which lets ChangeState hide it with
    /// its own coin fade.
    /// </summary>
    internal void SetStateNow(DailySummaryDialog.MagnetItemData tempData, bool needSetGold = true)
    {
        //1. 全拿
        switch (tempData.state)
        {
            case DailySummaryDialog.MagnetState.get:
                detailDesc.text = DictLocalizationMgr.GetText("dp_magnet_collected");
                detailDesc.gameObject.SetActive(true);
                detailProgress.gameObject.SetActive(false);

                lockIcon.gameObject.SetActive(false);
                getIcon.gameObject.SetActive(true);
                unlockIcon.gameObject.SetActive(false);

                if (needSetGold)
                {
                    goldGroup.gameObject.SetActive(false);
                }
                break;
            //2. 解锁没拿
            case DailySummaryDialog.MagnetState.unlocked:
                // The collected text is set while still hidden, so the unlocked-to-collected fade
                // in ChangeState shows the right words.
                detailDesc.text = DictLocalizationMgr.GetText("dp_magnet_collected");
                detailDesc.gameObject.SetActive(false);
                detailProgress.gameObject.SetActive(true);

                lockIcon.gameObject.SetActive(false);
                getIcon.gameObject.SetActive(false);
                unlockIcon.gameObject.SetActive(true);
                if (needSetGold)
                {
                    goldGroup.gameObject.SetActive(true);
                }
                break;
            //3. 未解锁
            case DailySummaryDialog.MagnetState.locked:
                detailDesc.text = DictLocalizationMgr.GetText("dp_magnet_locked");
                detailDesc.gameObject.SetActive(true);
                detailProgress.gameObject.SetActive(false);

                lockIcon.gameObject.SetActive(true);
                getIcon.gameObject.SetActive(false);
                unlockIcon.gameObject.SetActive(false);
                if (needSetGold)
                {
                    goldGroup.gameObject.SetActive(true);
                }

                break;
            default:
                detailDesc.gameObject.SetActive(false);
                detailProgress.gameObject.SetActive(false);
                progressBar.fillAmount = 0;
                lockIcon.gameObject.SetActive(false);
                getIcon.gameObject.SetActive(false);
                unlockIcon.gameObject.SetActive(false);
                if (needSetGold)
                {
                    goldGroup.gameObject.SetActive(true);
                }
                break;

        }
    }

    private void SetProgress(DailySummaryDialog.MagnetItemData tempData)
    {
        progress.text = string.Format("{0}/{1}", tempData.cur, tempData.max);
        // Multiplying by 1f first makes the division floating point, so cur 3 with max 10 fills
        // 0.3 instead of an integer 0.
        progressBar.fillAmount = 1f * tempData.cur / tempData.max;
    }
    internal void InitMagnetItemData(DailySummaryDialog.MagnetItemData tempData)
    {
        getIcon.sprite = Singleton<DailyPuzzleMgr>.Instance.GetSpriteByFridgeMagnetID(tempData.spriteID, true);
        unlockIcon.sprite = Singleton<DailyPuzzleMgr>.Instance.GetSpriteByFridgeMagnetID(tempData.spriteID, false);

        goldReward.text = string.Format("+{0}", tempData.rewardGold);
        getIcon.SetNativeSize();
        unlockIcon.SetNativeSize();
        curData = tempData;

        SetStateNow(curData);
        SetProgress(curData);

    }

    /// <summary>
    /// Tweens a float from the stored count to the new one and, on each step, sets the fill to
    /// value/max and the label to the rounded value. For example, with max 10 and a move from 3 to
    /// 7, the bar goes from 0.3 to 0.7 and the label from 3/10 to 7/10. max comes from curData, not
    /// from the argument. The stored count changes only on completion, so a call made earlier
    /// starts again from the old count.
    /// </summary>
    internal void DoProgressAnim(DailySummaryDialog.MagnetItemData magnetItemData)
    {
        int max = curData.max;

        DOTween.To(value =>
        {
            progressBar.fillAmount = value / max;
            progress.text = string.Format("{0}/{1}", Mathf.RoundToInt(value), max);
        }, curData.cur, magnetItemData.cur, progressIncreaseTime).OnComplete(()=> {
            curData.cur = magnetItemData.cur;
        });

    }
    /// <summary>
    /// Acts only when the state differs and the stored state is locked or unlocked; other starting
    /// states do nothing. Each branch forces the elements it touches active with a known starting
    /// alpha before fading. On completion it applies the final layout with SetStateNow and records
    /// the new state, and setState true also replaces all of curData with the argument.
    /// </summary>
    public void ChangeState(DailySummaryDialog.MagnetItemData magnetItemData, bool setState = true)
    {
        //锁住到unlock 描述发生改变 detail的淡入 detailProgress的淡入
        if (curData.state != magnetItemData.state)
        {
            if (curData.state == DailySummaryDialog.MagnetState.locked)
            {

                ////从原来的隐藏变成透明 渐变fadein
                detailDesc.gameObject.SetActive(true);
                // The locked text starts from the normal colour at full alpha and fades out while
                // the progress group fades in from 0.
                detailDesc.color = detailNormalColor;
                detailDesc.DOFade(0, changeStateTime);
                detailProgress.gameObject.SetActive(true);
                detailProgress.alpha = 0;
                detailProgress.DOFade(1, changeStateTime);

                lockIcon.gameObject.SetActive(true);
                lockIcon.color = Color.white;
                lockIcon.DOFade(0, changeStateTime);
                unlockIcon.gameObject.SetActive(true);
                unlockIcon.color = new Color(1, 1, 1, 0);
                unlockIcon.DOFade(1, changeStateTime).OnComplete(() =>
                {
                    // Runs only after the fade, so the lock icon and text are deactivated once
                    // they are already invisible.
                    SetStateNow(magnetItemData);
                    curData.state = magnetItemData.state;
                    if (setState)
                    {
                        curData = magnetItemData;
                    }
                });
            }

            else if (curData.state == DailySummaryDialog.MagnetState.unlocked)
            {
                //unlock-> get 描述发生改变 detail的淡出 detailProgress的淡出
                detailDesc.gameObject.SetActive(true);
                // Starts from the faded colour, and DOFade then raises only its alpha to 1.
                detailDesc.color = detailFadeColor;
                detailDesc.DOFade(1, changeStateTime);
                detailProgress.gameObject.SetActive(true);
                detailProgress.alpha = 1;
                detailProgress.DOFade(0, changeStateTime);

                unlockIcon.gameObject.SetActive(true);
                unlockIcon.color = Color.white;
                unlockIcon.DOFade(0, changeStateTime);
                getIcon.gameObject.SetActive(true);
                getIcon.color = new Color(1, 1, 1, 0);
                getIcon.DOFade(1, changeStateTime).OnComplete(() =>
                {
                    // needSetGold false keeps the gold group visible here; the coin callback below
                    // fades and hides it instead.
                    SetStateNow(magnetItemData, false);
                    curData.state = magnetItemData.state;
                    if (setState)
                    {
                        curData = magnetItemData;
                    }
                });

                //播放音效
                AudioUtils.PlaySound(Audios.shuffle2.ToString());
                // Flies at most 6 coins from coinTf to the coin counter icon, so a reward of 10
                // sends 6 and a reward of 3 sends 3. When the flight ends, a CanvasGroup taken
                // from GameUtils.GetAddComponent fades the gold group to 0 over 0.3 s, and the
                // group is then deactivated.
                ParticlesMngr.instance.PlayFlyCoinAnim(coinTf.transform, CoinManager.Current.coinIcon.transform, magnetItemData.rewardGold < 6 ? magnetItemData.rewardGold : 6, CurveManager.instance.coinFly, () =>
                {
                    //金币消失
                    CanvasGroup cv = GameUtils.GetAddComponent<CanvasGroup>(goldGroup);
                    cv.DOFade(0f, 0.3f).OnComplete(() =>
                    {
                        goldGroup.gameObject.SetActive(false);
                    });
                }, 50, 0.2f);
            }

        }
    }

}
