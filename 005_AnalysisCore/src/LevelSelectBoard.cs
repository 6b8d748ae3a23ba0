/*
 * Drives one board in the level select list. It binds a board record to its pack tiles and level
 * items, shows a pass tag for finished boards, and grows or shrinks its own height to reveal or
 * hide the levels container. SetBoardData has to run first, because it sets the data, callbacks
 * and sprites that UpdateData, ShowMyDetail and HideMyDetail use, and owner must already be
 * assigned. The selected pack is held in CurrentShown, which the pack tiles set when they show
 * their levels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class LevelSelectBoard : MonoBehaviour, IPointerClickHandler
{

	/// <summary>
	/// Board record bound in SetBoardData; its id picks the background and completion sprites and
	/// is compared with the top board's id for the pass tag.
	/// </summary>
	public DictBoard data;
	public GameObject passTag;

	/// <summary>
	/// Pack whose levels currently fill the container; ShowMyDetail reads its level count to choose
	/// the height, and HideMyDetail resets it to its unlocked look and clears it.
	/// </summary>
	public PackInfoBehaviour CurrentShown {
		get {
			return currentShown;
		}
		set {
			currentShown = value;
		}
	}

	public RectTransform RectTrf {
		get {
			return rectTrf;
		}
	}

	public Image boardBg;
	public Image boardMaskBg;
	public Image[] indexes;
	public GameObject levelsContainer;

	private RectTransform rectTrf;
	private PackInfoBehaviour currentShown;
	/// <summary>
	/// Pack tiles filled in order from the board's pack list; when null, SetBoardData and
	/// UpdateData stop right after setting the pass tag.
	/// </summary>
	public List<PackInfoBehaviour> themesBehaviours;
	public Action<LevelSelectBoard> onClickPack;
	/// <summary>
	/// Fixed size the index images take while collapsed; when expanded they go back to their
	/// sprites' native size.
	/// </summary>
	private Vector2 noExtendedIndexSizeDelta = new Vector2(43f, 43f);
	public Text title;

	public const float fullyExtendedHeight = 1012f;
	public const float noExtendedHeight = 520f;
	public const float halfExtendedHeight = 781.12f;
	public const float spacing = 0;

	/// <summary>
	/// Level item UIs shared by every pack tile of this board; SetBoardData hands this same list to
	/// each tile, so whichever pack is shown refills it.
	/// </summary>
	public List<LevelItemBehaviour> levels;

	public LevelSelectScreen2 owner;

	Mask containerMask;

	/// <summary>
	/// Once true, the mask added for a resize stays after the tween ends instead of being
	/// destroyed.
	/// </summary>
	bool isLastOne;

	Sprite levelCmplSpr;

	void Start()
	{
		rectTrf = transform as RectTransform;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (onClickPack != null) {
			onClickPack(this);
		}
	}

	/// <summary>
	/// Reuses a Mask already on the mask background or adds one, so the levels stay clipped while
	/// the height animates.
	/// </summary>
	void GetAddMask()
	{
		containerMask = boardMaskBg.GetComponent<Mask>();
		if (containerMask == null) {
			containerMask = boardMaskBg.gameObject.AddComponent<Mask>();
		}
	}

	void RemoveMask()
	{
		if (!isLastOne && containerMask != null) {
			Destroy(containerMask);
			containerMask = null;
		}
	}

	/// <summary>
	/// A time of -1 means the default 0.3 seconds, and 0 snaps the height at once. Example: a
	/// current pack with 4 levels gives 781.12, while 8 levels or no current pack gives 1012.
	/// </summary>
	public void ShowMyDetail(float time = -1f)
	{
		levelsContainer.SetActive(true);


		float finalHeight = fullyExtendedHeight;
		if(CurrentShown != null && CurrentShown.myLevels != null && CurrentShown.myLevels.Count <= 5) {
			finalHeight = halfExtendedHeight;
		}
		// Start may not have cached the RectTransform yet, so it is fetched here as well.
		if (rectTrf == null) {
			rectTrf = transform as RectTransform;
		}
		// A resize still running is stopped, so only this one sets the height.
		rectTrf.DOKill();
		time = time == -1f ? 0.3f : time;
		// Without a tween the view is aligned once with true; during a tween it is realigned on
		// every update with false so the view follows the growing board.
		if (time == 0)
		{
			rectTrf.sizeDelta = new Vector2(rectTrf.sizeDelta.x, finalHeight);
			owner.AlignViewTo(this, true);
		}
		else
		{
			GetAddMask();
			rectTrf.DOSizeDelta(new Vector2(rectTrf.sizeDelta.x, finalHeight), time).OnUpdate(() =>
			{
				owner.AlignViewTo(this, false);
			}).OnComplete(() =>
			{
				RemoveMask();
			});
		}

		SetIndex(true);
	}

	public void HideMyDetail(float time = -1f)
	{
		// Collapses to 520 and drops the selected pack.
		levelsContainer.SetActive(false);


		if (rectTrf == null)
		{
			rectTrf = transform as RectTransform;
		}
		// A resize still running is stopped, so only this one sets the height.
		rectTrf.DOKill();
		time = time == -1f ? 0.3f : time;
		if (time == 0)
		{
			rectTrf.sizeDelta = new Vector2(rectTrf.sizeDelta.x, noExtendedHeight);
		}
		else
		{
			GetAddMask();
			rectTrf.DOSizeDelta(new Vector2(rectTrf.sizeDelta.x, noExtendedHeight), time).OnComplete(() =>
			{
				RemoveMask();
			});
		}

		// The shown pack returns to its unlocked look and is forgotten, so a later ShowMyDetail
		// without a new selection uses the full height.
		if (currentShown != null) {
			currentShown.SetPackState(currentShown.unlockedUI);
			currentShown = null;
		}

		SetIndex(false);
	}

	public void SetBoardData(LevelDataMgr levelDataMgr, DictBoard boardData, Action<LevelItemBehaviour> onLevelsClick, Action<PackInfoBehaviour> onThemeClick, Action<LevelSelectBoard> onPackClick, bool isLastOne)
	{
		data = boardData;

		// Passed when the whole game is passed or this board's id is below the top board's id; the
		// top board itself gets no tag until the game is passed.
		if (Singleton<LevelDataMgr>.Instance.CheckPassWholeGame() || data.id < Singleton<LevelDataMgr>.Instance.TopDictBoard.id)
		{
			passTag.SetActive(true);
		}
		else
		{
			passTag.SetActive(false);
		}

		if (themesBehaviours == null)
		{
			return;
		}

		title.text = DictLocalizationMgr.GetText(boardData.name);
		List<DictPack> packs = DictLevelMgr.GetDictPakcListByBoardID(boardData.id);
		// Only as many tiles as both lists allow are filled; surplus tiles are hidden below and
		// surplus packs get no tile.
		for (int i = 0; i < Mathf.Min(packs.Count, themesBehaviours.Count); i++)
		{
			themesBehaviours[i].SetPackData(packs[i], DictLevelMgr.GetDictLevelListByPackID(packs[i].id), this, levels, onThemeClick);
			themesBehaviours[i].gameObject.SetActive(true);

			// The tile holding the top pack is published to the select screen.
			if (levelDataMgr.TopDictPack != null && packs[i] == levelDataMgr.TopDictPack) {
				LevelSelectScreen2.instance.topPack = themesBehaviours[i];
			}
		}
		if (themesBehaviours.Count > packs.Count)
		{
			for (int i = packs.Count; i < themesBehaviours.Count; i++)
			{
				themesBehaviours[i].gameObject.SetActive(false);
			}
		}

		// Sprites cycle by board id counted from 1. Example: with 3 sprites, board id 5 gives (5 -
		// 1) % 3 = 1, the second sprite.
		levelCmplSpr = owner.levelCmplSprite[(data.id - 1) % owner.levelCmplSprite.Count];

		for(int i = 0;i < levels.Count;i++) {
			levels[i].onClick = onLevelsClick;
			levels[i].pastImg.sprite = levelCmplSpr;
		}

		var bgSpr = owner.boardBgSprite[(data.id - 1) % owner.boardBgSprite.Count];

		boardBg.sprite = bgSpr;
		boardMaskBg.sprite = bgSpr;

		onClickPack = onPackClick;

		SetIndex(false);

		// Only a true value is stored, and the mask is added at once so the last board stays
		// clipped.
		if (isLastOne) {
			this.isLastOne = isLastOne;
			GetAddMask();
		}
	}

	/// <summary>
	/// Refreshes the pass tag and tile states against current progress without rebinding data,
	/// callbacks or sprites; needs the data set by SetBoardData.
	/// </summary>
	public void UpdateData()
	{
		if (Singleton<LevelDataMgr>.Instance.CheckPassWholeGame() || data.id < Singleton<LevelDataMgr>.Instance.TopDictBoard.id)
		{
			passTag.SetActive(true);
		}
		else
		{
			passTag.SetActive(false);
		}

		if (themesBehaviours == null)
		{
			return;
		}

		List<DictPack> packs = DictLevelMgr.GetDictPakcListByBoardID(data.id);
		for (int i = 0; i < Mathf.Min(packs.Count, themesBehaviours.Count); i++)
		{
			themesBehaviours[i].UpdateState();
			themesBehaviours[i].gameObject.SetActive(true);

			if (Singleton<LevelDataMgr>.Instance.TopDictPack != null && packs[i] == Singleton<LevelDataMgr>.Instance.TopDictPack) {
				LevelSelectScreen2.instance.topPack = themesBehaviours[i];
			}
		}
		if (themesBehaviours.Count > packs.Count)
		{
			for (int i = packs.Count; i < themesBehaviours.Count; i++)
			{
				themesBehaviours[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Editor helper: for every level item below, including inactive ones, wires the children named
	/// exactly future, past and current, and takes the first Text found below as the id label.
	/// </summary>
	[ContextMenu("设置levelid的ui")]
	public void SetLevelIdUI()
	{
		var levelbehaviours = GetComponentsInChildren<LevelItemBehaviour>(true);
		for (int i = 0; i < levelbehaviours.Length; i++)
		{
			for (int j = 0; j < levelbehaviours[i].transform.childCount; j++)
			{
				if (levelbehaviours[i].transform.GetChild(j).name == "future")
				{
					levelbehaviours[i].future = (levelbehaviours[i].transform.GetChild(j).gameObject);
				}
				if (levelbehaviours[i].transform.GetChild(j).name == "past")
				{
					levelbehaviours[i].past = (levelbehaviours[i].transform.GetChild(j).gameObject);
					levelbehaviours[i].pastImg = levelbehaviours[i].past.GetComponent<Image>();
				}
				if (levelbehaviours[i].transform.GetChild(j).name == "current")
				{
					levelbehaviours[i].current = (levelbehaviours[i].transform.GetChild(j).gameObject);
				}
			}
			levelbehaviours[i].levelIdUI = levelbehaviours[i].GetComponentInChildren<Text>(true);
		}
	}

	public void SetIndex(bool extended = false)
	{
		if (extended) {
			for (int i = 0; i < indexes.Length; i++) {
				indexes[i].SetNativeSize();
			}
		}
		else {
			for(int i = 0;i < indexes.Length;i++) {
				indexes[i].rectTransform.sizeDelta = noExtendedIndexSizeDelta;
			}
		}
	}
}
