/*
 * Shows the level-complete summary: a title, the theme clue and icon, the answer panel passed in
 * through TranmitData, and the pack's coin reward when the "reward" flag is set. Start sets up the
 * view and picks a state, and that state decides whether the next-level or the reward button fades
 * in. Animator frame events arrive as "msg_anim_frame_event" notifications and drive the pack
 * progress bar, the summary sound and the end of the exit animation. When the bar fills, a box
 * opens and coins fly. The reward button then leads to a questionnaire or an interstitial, after
 * which the result goes to the caller's callback.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRix.Ads;
using SelbeRix.IAP;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;
using AudioUtils = SelbeRix.Utils.AudioUtils;

#endregion

public class LevelSummaryDialog : BaseView, IMessageObserver
{
	/// <summary>
	/// Result reported to the caller under "result". Reward becomes Back as soon as the reward
	/// button is shown, so a reward summary reports Back.
	/// </summary>
	public enum LevelSummaryState
	{
		NextLevel,
		Reward,
		Back
	}

	public CanvasGroup cgContent;

	public Text textTitle;
	public Text textClue;
	public Image imageClueIcon;
	public RectTransform answerContainer;
	public Transform rewardLayer;
	public Text textRewardCoinCount;
	public Button btnNextLevel;
	public Button btnReward;
	public Button btnBackToLevelSelect;
	public Animator anim;
	private GameObject answerObj;

	/// <summary>
	/// Copied from the "is_top_level" flag in UpdateByViewVO. It decides whether the progress bar
	/// is shown and whether coins fly when the box opens.
	/// </summary>
	private bool isPassLevelFirstTime = false;
	public bool IsPassLevelFirstTime {get { return isPassLevelFirstTime;}}

	private LevelSummaryState _summaryState = LevelSummaryState.NextLevel;
	
	#region RangeGoalFinishPack
	public Image progressImg;
	public GameObject progressGo;
	public Animation boxAnim;
	public Image boxCover;
	public Image boxBody;
	public ParticleSystem zhiPian;
	#endregion

	/// <summary>
	/// All buttons start hidden here, and updateSummaryState later reveals only the one that
	/// matches the state. The observer is registered before the state is applied so that animator
	/// events are not missed.
	/// </summary>
	private void Start()
	{
		ButtonMsgMark.RegisterButtonEvent4View(this);

		if (rewardLayer != null)
			rewardLayer.gameObject.SetActive(false);
		if (btnNextLevel != null)
			btnNextLevel.gameObject.SetActive(false);
		if (btnReward != null)
			btnReward.gameObject.SetActive(false);
		if (btnBackToLevelSelect != null)
			btnBackToLevelSelect.gameObject.SetActive(false);

		MessageEventMgr.Instance.RegisterObserver(this);

		this.InitClueInfo();
		this.InitAnswers();

		this.UpdateByViewVO();
	}

	private void InitClueInfo()
	{
		var levelIdStr = DictLocalizationMgr.GetText("level_summary_level_tip");
		levelIdStr = string.Format(levelIdStr, Singleton<LevelDataMgr>.Instance.CurrentLevelID);

		this.textTitle.text = string.Format("{0} {1}", levelIdStr, DictLocalizationMgr.GetText("success_normal"));
		this.textClue.text = Singleton<LevelDataMgr>.Instance.CurLevelInfo.ThemeName;
		var iconName = Singleton<LevelDataMgr>.Instance.CurDictPack.icon;
		// Ordinal comparison keeps the suffix check independent of culture; an icon "fruit" is
		// loaded as "fruit.png", and "fruit.png" stays unchanged.
		if (!iconName.EndsWith(".png", StringComparison.Ordinal))
			iconName += ".png";

		if (imageClueIcon != null)
			this.imageClueIcon.sprite = Singleton<SpriteMgr>.Instance.loadPackThumbAtlasSprite("game_bg_thumb_set", iconName, true);
	}

	/// <summary>
	/// Does nothing when no "obj" entry was passed, so the summary then shows no answers.
	/// </summary>
	private void InitAnswers()
	{
		if (TranmitData.hashTable["obj"] != null)
		{
			this.answerObj = TranmitData.hashTable["obj"] as GameObject;
			this.answerObj.SetActive(true);
			// Passing false keeps the panel's local layout values, so the anchored position set
			// next centers it inside answerContainer.
			this.answerObj.transform.SetParent(this.answerContainer, false);

			(this.answerObj.transform as RectTransform).anchoredPosition = Vector2.zero;
			this.answerObj.transform.GetComponent<VerticalLayoutGroup>().childAlignment = TextAnchor.MiddleCenter;

			for (int i = 0, iMax = this.answerObj.transform.childCount; i < iMax; i++)
			{
				var childTrans = this.answerObj.transform.GetChild(i);
				// Rows with no children of their own are hidden so that empty slots take no space
				// in the vertical layout.
				if (childTrans != null && childTrans.childCount <= 0)
					childTrans.gameObject.SetActive(false);
			}

			// The true argument includes inactive children, so CanvasGroups on hidden objects are
			// removed too. Destroy takes effect at the end of the frame.
			var cgGroup = this.answerObj.GetComponentsInChildren<CanvasGroup>(true);
			for (int i = 0; i < cgGroup.Length; i++)
			{
				Destroy(cgGroup[i]);
			}

			var horizontalLayoutGroups = this.answerObj.GetComponentsInChildren<HorizontalLayoutGroup>();
			for (int i = 0; i < horizontalLayoutGroups.Length; i++)
			{
				horizontalLayoutGroups[i].childAlignment = TextAnchor.MiddleCenter;
			}
		}
	}

	/// <summary>
	/// The casts unbox the "reward" and "is_top_level" entries, so both keys must be present and
	/// hold bools. A missing entry makes the cast throw.
	/// </summary>
	public void UpdateByViewVO()
	{
		if ((bool)TranmitData.hashTable["reward"])
		{
			updateRewardInfo();

			this._summaryState = LevelSummaryState.Reward;
			// The coins are added to the inventory here, before any button is pressed. The coin
			// flight later only animates them.
			Singleton<ItemDataMgr>.Instance.AddItem(ItemType.coin, Singleton<LevelDataMgr>.Instance.CurDictPack.reward, ItemSourceType.FromPackReward);
		}
		else
		{
			if (rewardLayer != null)
				rewardLayer.gameObject.SetActive(false);
		}

		isPassLevelFirstTime = (bool)TranmitData.hashTable["is_top_level"];
		progressGo.SetActive(isPassLevelFirstTime);
		// Shows where the bar stood before this level; PlayLevelProgressAnim later animates it one
		// step further.
		SetNowProgress();
		
		this.updateSummaryState();
	}

	private void updateRewardInfo()
	{
		this.textRewardCoinCount.text = "+" + Singleton<LevelDataMgr>.Instance.CurDictPack.reward;
	}
	
	/// <summary>
	/// On a first pass, six coins fly from the progress bar to the coin icon, and focus comes back
	/// only when they land. On other passes focus returns at once.
	/// </summary>
	void _getPackReward()
	{
		if (isPassLevelFirstTime)
		{
			ParticlesMngr.instance.PlayFlyCoinAnim(progressGo.transform,CoinManager.Current.coinIcon.transform,6,CurveManager.instance.coinFly,
				()=>
				{
					RemoveFocusBlock();
				});	
		}
		else
			RemoveFocusBlock();
	}

	/// <summary>
	/// Example: with "firstRateUsDialog" set to 5, the questionnaire opens when TopLevelID is 6,
	/// unless feedback is already finished. Otherwise an interstitial is shown. Either way the run
	/// ends in RunAnimationOnPackComplete.
	/// </summary>
	private void ProcessOnCoinFlyOver()
	{
		int rateDialogPos = DictGameConstMgr.GetValueByKey<int>("firstRateUsDialog");

		if (Singleton<LevelDataMgr>.Instance.TopLevelID - 1 == rateDialogPos && !Singleton<EventDataMgr>.Instance.IsFeedBackFinished)
			GameViewMgr.Instance.PopupDialogByDef(
				"QuestionareDialog",
				null,
				(hashTable) => { RunAnimationOnPackComplete(); });
		else
		{
			AdsManager.ShowInterstitial(AdTags.onPassLv.ToString());
			RunAnimationOnPackComplete();
		}
	}

	private void updateSummaryState()
	{
		Debugger.LogDWarning(_summaryState);

		switch (this._summaryState)
		{
			case LevelSummaryState.NextLevel:
				this.btnNextLevel.gameObject.SetActive(true);
				this.btnNextLevel.interactable = false;
				// The button stays non-interactable until the fade finishes, so it cannot be
				// tapped while half visible. The null check covers the view being destroyed
				// mid-fade.
				GameUtils.GraduallyShow(btnNextLevel.gameObject, 0.05f, 0f, 1f,
					() =>
					{
						if (this.btnNextLevel != null) this.btnNextLevel.interactable = true;
					});
				break;
			case LevelSummaryState.Reward:
				this.btnReward.gameObject.SetActive(true);
				this.btnReward.interactable = false;
				GameUtils.GraduallyShow(btnReward.gameObject, 0.05f, 0f, 1f,
					() =>
					{
						if (this.btnReward != null) this.btnReward.interactable = true;
					});
				this._summaryState = LevelSummaryState.Back;
				break;
			default:
				break;
		}

		RemoveFocusBlock();
	}

	/// <summary>
	/// The content group is re-enabled only when the base reports that the block was lifted. The
	/// return value is the base's focus state, not whether this call changed anything.
	/// </summary>
	public override bool RemoveFocusBlock()
	{
		if (base.RemoveFocusBlock())
		{
			this.cgContent.interactable = true;
			this.cgContent.blocksRaycasts = true;
		}

		return this.IsFocused;
	}

	public override void AddFocusBlock()
	{
		base.AddFocusBlock();

		this.cgContent.interactable = false;
		this.cgContent.blocksRaycasts = false;
	}

	public void On_ButtonNextLevel_Click(GameObject go)
	{
		AdsManager.ShowInterstitial(AdTags.onPassLv.ToString());

		// After the last level, with the whole game passed, the result becomes Back instead of
		// NextLevel, so the caller does not look for a following level.
		if (Singleton<LevelDataMgr>.Instance.CurrentLevelID == DictLevelMgr.GetLevelTotalCount() &&
		    Singleton<LevelDataMgr>.Instance.CheckPassWholeGame())
			this._summaryState = LevelSummaryState.Back;

		RunAnimationOnExit();
	}

	/// <summary>
	/// The fill is the level's index in its pack divided by the pack size. Example: index 3 in a
	/// 10-level pack gives 0.3; the first level (index 0) gives 0.
	/// </summary>
	void SetNowProgress()
	{
		float fillAmount = 0;
		int curPackLevelNumber = DictLevelMgr.GetDictLevelListByPackID(Singleton<LevelDataMgr>.Instance.CurDictPack.id).Count;
		if (DictLevelMgr.GetLevelIndexInPack(Singleton<LevelDataMgr>.Instance.CurrentLevelID) == 0)
			fillAmount = 0;
		else
		{
			int index = DictLevelMgr.GetLevelIndexInPack(Singleton<LevelDataMgr>.Instance.CurrentLevelID);
			fillAmount = (1f * index) / curPackLevelNumber;
		}

		progressImg.fillAmount = fillAmount;
	}
	
	
	/// <summary>
	/// Animates the bar over 0.3 s from index/count to (index+1)/count. Example: index 9 of 10 goes
	/// from 0.9 to 1.0, which counts as full within 0.001 and opens the box. Any other result plays
	/// the waiting animation and returns focus.
	/// </summary>
	public void PlayLevelProgressAnim()
	{
		SetNowProgress();
		float originFillAmount = progressImg.fillAmount;
		int curPackLevelNumber = DictLevelMgr.GetDictLevelListByPackID(Singleton<LevelDataMgr>.Instance.CurDictPack.id).Count;
		int index = DictLevelMgr.GetLevelIndexInPack(Singleton<LevelDataMgr>.Instance.CurrentLevelID) + 1;
		float newFillAmount = (1f * index) / curPackLevelNumber;
		DOTween.To((value) => progressImg.fillAmount = value, originFillAmount, newFillAmount, 0.3f)
			.OnComplete(() =>
			{
				if (Mathf.Abs(newFillAmount - 1f) < 0.001f)
					StartCoroutine(PlayBoxAnim());
				else
				{
					boxAnim.CrossFade("Ani_box_TG_wait");
					RemoveFocusBlock();
				}
			});
	}

	void PlaySummarySound()
	{
		AudioUtils.PlaySound(Audios.jiesuan_taiyang.ToString());
	}
	
	/// <summary>
	/// Waits 0.5 s, clears the custom materials on both box images, starts the particle effect and
	/// the open animation. After another 1.5 s, coins fly through _getPackReward.
	/// </summary>
	IEnumerator PlayBoxAnim()
	{
		yield return new WaitForSeconds(0.5f);
		boxCover.material  = null;
		boxBody.material = null;
		zhiPian.gameObject.SetActive(true);
		boxAnim.CrossFade("Ani_box_TG_open");
		yield return new WaitForSeconds(1.5f);
		_getPackReward();
		
	}
	
	public void On_ButtonReward_Click(GameObject go)
	{
		ProcessOnCoinFlyOver();
	}

	public void On_ButtonBackToLevelSelect_Click(GameObject go)
	{
		AdsManager.ShowInterstitial(AdTags.onPassLv.ToString());
		RunAnimationOnExit();
	}

	/// <summary>
	/// Tells coin displays to refresh, returns focus, and reports the current state to the caller.
	/// Leaving with Back before "pack2_played" is triggered also advances the newbie step for
	/// returning to level select.
	/// </summary>
	private void RunAnimationOnPackComplete()
	{
		MessageEventMgr.Instance.SendNotification("msg_goldcoin_count_changed");
		RemoveFocusBlock();

		Hashtable table = new Hashtable ();
		table.Add ("result", _summaryState);
		if (this.TranmitData != null && this.TranmitData.callBack != null)
			this.TranmitData.callBack (table);
		if (_summaryState == LevelSummaryState.Back &&
		    !EventDataMgr.IsEventTriggered("pack2_played"))
		{
			Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.backToLevelSelectOnPassPack1);
		}
	}

	public override void RunAnimationOnEnter()
	{
		base.RunAnimationOnEnter();
		this.AddFocusBlock();

		AudioUtils.PlaySound(Audios.guoguan.ToString());
	}

	/// <summary>
	/// Exit is driven by the animator: PlayExit starts the clip, and its "PlayExitAnimOver" frame
	/// event comes back through handleNotification to OnExitAnimationOver.
	/// </summary>
	public override void RunAnimationOnExit()
	{
		base.RunAnimationOnExit();

		MessageEventMgr.Instance.SendNotification("msg_goldcoin_count_changed");
		this.anim.SetBool("PlayExit", true);
	}

	public override void OnEnterAnimationOver()
	{
		base.OnEnterAnimationOver();
	}

	/// <summary>
	/// The callback runs before the dialog is removed, so the caller receives the final state while
	/// this view still exists.
	/// </summary>
	public override void OnExitAnimationOver()
	{
		base.OnExitAnimationOver();

		Hashtable table = new Hashtable();
		table.Add("result", _summaryState);
		if (this.TranmitData != null && this.TranmitData.callBack != null)
			this.TranmitData.callBack(table);

		GameViewMgr.Instance.RemoveDialog(this);
		
		if (_summaryState == LevelSummaryState.Back &&
		    !EventDataMgr.IsEventTriggered("pack2_played"))
		{
			Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.backToLevelSelectOnPassPack1);
		}
	}

	void OnDestroy()
	{
		MessageEventMgr.Instance.RemoveObserver(this);
	}

	public void handleNotification(MessageEvent notification)
	{
		if (notification.Name == "msg_anim_frame_event")
		{
			HandleAnimEvent(notification.Type);
		}
		else if (notification.Name == "msg_on_transit_screen_black")
		{
			HandleTransitScreenBlack(notification.Type);
		}
	}

	/// <summary>
	/// A black transition screen removes the dialog without running the callback or the exit
	/// animation.
	/// </summary>
	private void HandleTransitScreenBlack(string type)
	{
		GameViewMgr.Instance.RemoveDialog(this);
	}

	public IList<string> ListNotificationInterests()
	{
		List<string> list = new List<string>();
		list.Add("msg_anim_frame_event");
		list.Add("msg_on_transit_screen_black");
		return list;
	}

	/// <summary>
	/// Names that are not listed are ignored.
	/// </summary>
	public void HandleAnimEvent(string param)
	{
		switch (param)
		{
			case "PlayExitAnimOver":
				OnExitAnimationOver();
				break;
			case "PlayLevelProgressAnim":
				PlayLevelProgressAnim();
				break;
			case "PlaySound":
				PlaySummarySound();
				break;
			default:
				break;
		}
	}
}
