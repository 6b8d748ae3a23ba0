/*
 * Represents one pack tile on a board, switching between locked, unlocked and selected looks by
 * toggling matching child objects. SetPackData binds the pack, its levels, the owning board and
 * the board's shared level items. ShowInfo pushes this pack's levels into those items and makes
 * the pack the board's CurrentShown. PlayUnlockEffect runs a timed unlock sequence that ends by
 * selecting the pack and expanding the board.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PackInfoBehaviour : MonoBehaviour, IPointerClickHandler
{
	public Image image;
	public List<LevelItemBehaviour> levels;
	public List<DictLevel> myLevels;
	public LevelSelectBoard myBoard;
	public Action<PackInfoBehaviour> onClickPack;
	public GameObject lockedUI;
	public GameObject selectedUI;
	public GameObject unlockedUI;
	public DictPack data;
	public GameObject index;

    /// <summary>
    /// Becomes true when an unlocked or selected state is applied; SetPackState never sets it back
    /// to false.
    /// </summary>
    bool unlocked;
    public bool Unlocked {
        get {
            return unlocked;
        }
    }

	/// <summary>
	/// Unless the whole game is passed, packs with an id at or above the top pack's are locked and
	/// lower ones unlocked. Example: top pack id 7 leaves packs 1 to 6 unlocked and 7 upward
	/// locked.
	/// </summary>
	public void SetPackData(DictPack packData, List<DictLevel> levels, LevelSelectBoard board, List<LevelItemBehaviour> levelsUI, Action<PackInfoBehaviour> onClickPack)
	{
		data = packData;
		myLevels = levels;

		this.levels = levelsUI;
		this.onClickPack = onClickPack;
		myBoard = board;

		if (!Singleton<LevelDataMgr>.Instance.CheckPassWholeGame()) {
			if (data.id >= Singleton<LevelDataMgr>.Instance.TopDictPack.id) {
				SetPackState(lockedUI);
			}

			if (data.id < Singleton<LevelDataMgr>.Instance.TopDictPack.id) {
				SetPackState(unlockedUI);
			}
		} else {

			SetPackState(unlockedUI);
		}
	}


	public void UpdateState()
	{
		if (!Singleton<LevelDataMgr>.Instance.CheckPassWholeGame()) {
			if (data.id >= Singleton<LevelDataMgr>.Instance.TopDictPack.id) {
				SetPackState(lockedUI);
			}

			if (data.id < Singleton<LevelDataMgr>.Instance.TopDictPack.id) {
				SetPackState(unlockedUI);
			}
		} else {

			SetPackState(unlockedUI);
		}
	}

	public void PlayEffect()
	{
		StartCoroutine(PlayUnlockEffect());
	}

	/// <summary>
	/// After 1 second it fires the pack event, hides the lock's first child, clears the image and
	/// plays a 1.5 second particle; after 1.5 more seconds it fades the lock out and the icon in
	/// over 1 second each, then selects the pack and expands the board.
	/// </summary>
	IEnumerator PlayUnlockEffect()
	{
		yield return new WaitForSeconds(1.0f);
		EventDataMgr.TriggerEvent("pack" + data.id + "_played");
		if (lockedUI.transform.childCount > 0)
		{
			lockedUI.transform.GetChild(0).gameObject.SetActive(false);
		}
		image.DOFade(0, 0);
		ParticlesMngr.instance.PlayParticleAt(unlockedUI.transform.position, ParticleType.fx_lock, 1.5f);

		yield return new WaitForSeconds(1.5f);
		var cv = lockedUI.AddComponent<CanvasGroup>();
		cv.DOFade(0, 1f);

		var spriteName = data.icon;
		// The atlas lookup uses a .png name. Example: an icon named forest becomes forest.png.
		if (!spriteName.EndsWith(".png"))
		{
			spriteName += ".png";
		}


		image.sprite = Singleton<SpriteMgr>.Instance.loadPackThumbAtlasSprite("game_bg_thumb_set", spriteName, true);
		image.gameObject.SetActive(true);
		AudioUtils.PlaySound(Audios.jiaobiao_02.ToString());
		image.DOFade(1, 1f).SetEase(Ease.InSine).OnComplete(() =>
		{
			selectedUI.SetActive(true);
			Destroy(cv);
			ShowInfo();
			myBoard.CurrentShown = this;
			myBoard.ShowMyDetail();
			MessageEventMgr.Instance.SendNotificationWithDelay("on_after_unlock_pack", null, null, 0.5f);
		});
	}

	/// <summary>
	/// The previously shown pack is reset to unlocked before this one takes over; with selectMe
	/// false the new pack keeps its current look.
	/// </summary>
	public void ShowInfo(bool selectMe = true)
	{
		if (myBoard.CurrentShown != null)
		{
			myBoard.CurrentShown.SetPackState(myBoard.CurrentShown.unlockedUI);
		}

		bool topFound = false;

		// Levels fill items index by index; a null level hides its item, and the top-level effect
		// is hidden when no level here matches the top level id.
		for (int i = 0; i < Mathf.Min(levels.Count, myLevels.Count); i++)
		{
			if (myLevels[i] != null && levels[i] != null)
			{
				levels[i].SetLevelData(myLevels[i]);
			}
			else if (levels[i] != null)
			{
				levels[i].gameObject.SetActive(false);
			}

			if(myLevels[i] != null && myLevels[i].id == Singleton<LevelDataMgr>.Instance.TopLevelID) {
				topFound = true;
			}

		}

		//if top level not found in this pack , hide effect
		if(!topFound) {
			LevelSelectScreen2.instance.selectLevelEffect.SetActive(false);
		}

		// Items beyond this pack's level count are hidden so no stale levels remain from another
		// pack.
		if (levels.Count > myLevels.Count) {
			for(int i = myLevels.Count;i < levels.Count;i++) {
				levels[i].gameObject.SetActive(false);
			}
		}

		myBoard.CurrentShown = this;
		if (selectMe)
		{
			myBoard.CurrentShown.SetPackState(myBoard.CurrentShown.selectedUI);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (onClickPack != null)
		{
			onClickPack(this);
		}
	}

	/// <summary>
	/// Only direct children equal to one of the three state objects are toggled; other children
	/// stay as they are. A locked state hides the icon, any other state loads and shows it.
	/// </summary>
	public void SetPackState(GameObject state)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			var trf = transform.GetChild(i);
			if (trf.gameObject == state)
			{
				trf.gameObject.SetActive(true);
			}
			else if (trf.gameObject == lockedUI || trf.gameObject == selectedUI || trf.gameObject == unlockedUI)
			{
				trf.gameObject.SetActive(false);
			}

		}

		unlockedUI.gameObject.SetActive(false);
		if (state == lockedUI)
		{
			image.gameObject.SetActive(false);
		}
		else
		{
            string spriteName = data.icon;
            if (!spriteName.EndsWith(".png"))
            {
                spriteName += ".png";
            }

            image.sprite = Singleton<SpriteMgr>.Instance.loadPackThumbAtlasSprite("game_bg_thumb_set", spriteName , true);
            image.gameObject.SetActive(true);
		}

		if (state == unlockedUI || state == selectedUI) {
			unlocked = true;
		}

		index.gameObject.SetActive(true);
	}
}
