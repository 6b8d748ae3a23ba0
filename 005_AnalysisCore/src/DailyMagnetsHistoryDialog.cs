/*
 * Paged browser for every daily magnet, sorted by id and laid out in the MagnetDragItem slots
 * already placed in itemContainer. Each slot receives its data together with the container's edge
 * bounds. Previous and next buttons move curPage, and UpdateBtnState hides them at the ends, which
 * keeps curPage within range. On the first opening a teach overlay appears and a flag is set.
 * Closing saves DailyPuzzleMgr data before DialogAnim plays its exit. When the animation ends, the
 * callback runs if it has a target instance, and the dialog is removed. The focus-block overrides
 * toggle the CanvasGroup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyMagnetsHistoryDialog : BaseView {


	public CanvasGroup canvasGroup;

	public Button previousBtn;
	public Button nextBtn;

	public RectTransform itemContainer;
	public Text pageProgress;

	public GameObject teachLayer;


	/// <summary>
	/// Edges that are passed to each MagnetDragItem; they are filled from itemContainer's size in
	/// InitData.
	/// </summary>
	public class EdgeBound
	{
		public float left= 0.0f;
		public float right= 0.0f;
		public float top= 0.0f;
		public float btm= 0.0f;

		public EdgeBound(float left, float right, float top, float btm)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.btm = btm;
		}
	}

	MagnetDragItem[] magnets;

	int allPage;
	int curPage;
	List<MagnetPosData> allMagets;

	EdgeBound parentBound = null;

	// Use this for initialization
	void Start () {
		ButtonMsgMark.RegisterButtonEvent4View(this);
		InitData ();
		curPage = 0;
		SetPageData ();
		UpdateBtnState ();
	}

	void InitData()
	{
		teachLayer.gameObject.SetActive (false);
		// The slots are whatever MagnetDragItem children exist, and SetPageData hides those left
		// over on a short page.
		magnets = itemContainer.GetComponentsInChildren<MagnetDragItem>();

		allMagets = DailyPuzzleMgr.Instance.GetAllMagnetsData ();
		// Sorting by id gives every page a stable order.
		allMagets.Sort(((MagnetPosData a, MagnetPosData b)=>{
			return a.id.CompareTo(b.id);
		}));

		// Ceiling division: 25 magnets at 10 per page give 25/10 = 2, plus 1 for the remainder, so
		// 3 pages. No magnets give 0 pages.
		allPage = allMagets.Count / GameConst.MagnetInPageCount;
		if (allMagets.Count % GameConst.MagnetInPageCount != 0) {
			allPage++;
		}

		// Half-extents around the centre: a 400×300 rect gives left -200, right 200, top 150 and
		// btm -150.
		parentBound = new EdgeBound (-itemContainer.rect.width / 2.0f, itemContainer.rect.width / 2.0f,
			itemContainer.rect.height / 2.0f, -itemContainer.rect.height / 2.0f);

		//show teach
		if (DailyPuzzleMgr.Instance.IsTeachDailyMagnetHistory == false) {
			// The flag is set as the overlay is shown, so it is not set to show again while the
			// flag stays true.
			DailyPuzzleMgr.Instance.IsTeachDailyMagnetHistory = true;
			ShowTeach ();
		}
	}

	void ShowTeach()
	{
		teachLayer.gameObject.SetActive (true);
	}

	public void OnTeachLayerClick()
	{
		teachLayer.gameObject.SetActive (false);
	}

	void SetPageData()
	{
		List<MagnetPosData> curPageData = GetCurPageData ();
		int count = curPageData.Count;
		for (int i = 0, len = magnets.Length; i < len; ++i) {

			if (i < count) {
				magnets[i].gameObject.SetActive(true);
				magnets[i].SetData(curPageData[i], parentBound);

			} else {
				magnets[i].gameObject.SetActive(false);
			}
		}

		// Max keeps an empty history reading "1/1" instead of "1/0".
		pageProgress.text = string.Format("{0}/{1}", curPage + 1, Mathf.Max(1, this.allPage));
	}

	List<MagnetPosData> GetCurPageData()
	{
		List<MagnetPosData> curPageData = new List<MagnetPosData>();
		int begin = curPage * GameConst.MagnetInPageCount;
		// This clamps the last page: with 25 magnets at 10 per page, page index 2 begins at 20 and
		// takes min(10, 5) = 5.
		int count = Mathf.Min (GameConst.MagnetInPageCount, allMagets.Count - begin);
		curPageData = allMagets.GetRange(begin, count);
		return curPageData;
	}

	void UpdateBtnState()
	{
		// Both buttons start visible, then the ends hide one or both. A single page, or none,
		// hides both.
		previousBtn.gameObject.SetActive (true);
		nextBtn.gameObject.SetActive (true);
		if (allPage <= 1) {
			previousBtn.gameObject.SetActive (false);
			nextBtn.gameObject.SetActive (false);
		} else {
			if (curPage <= 0) {
				previousBtn.gameObject.SetActive (false);
			}
			if (curPage >= allPage - 1) {
				nextBtn.gameObject.SetActive (false);
			}
		}
	}

	public void On_btn_Close_Click()
	{
		RunAnimationOnExit ();
	}

	public void On_btn_Previous_Click(GameObject go)
	{
		curPage--;
		UpdateBtnState ();
		SetPageData ();
	}

	public void On_btn_Next_Click(GameObject go)
	{
		curPage++;
		UpdateBtnState ();
		SetPageData ();
	}

	#region basic dialog logic

	public override void RunAnimationOnEnter ()
	{
		base.RunAnimationOnEnter ();
	}

	public override void RunAnimationOnExit ()
	{
		DailyPuzzleMgr.Instance.SaveDataToRecord (); //关闭才保存。如果退出应用是应用自己保存
		base.RunAnimationOnExit ();
		DialogAnim anim = this.GetComponent<DialogAnim> ();
		anim.Exit ();
	}

	public override void OnExitAnimationOver ()
	{
		base.OnExitAnimationOver ();
		// Target is null for callbacks bound to static methods, so only instance-bound callbacks
		// are invoked.
		if (TranmitData != null && TranmitData.callBack != null && TranmitData.callBack.Target != null) {
			TranmitData.callBack (null);
		}
		GameViewMgr.Instance.RemoveDialog (this);
	}

	public override void AddFocusBlock ()
	{
		base.AddFocusBlock ();

		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;

	}

	public override bool RemoveFocusBlock ()
	{
		if (base.RemoveFocusBlock ()) {
			canvasGroup.interactable = true;
			canvasGroup.blocksRaycasts = true;
		}

		return IsFocused;
	}
	#endregion
}
