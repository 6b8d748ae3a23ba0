using UnityEngine;
using UnityEngine.UI;

public class MiniGameEntranceItem : MonoBehaviour {
	public Button btnStart;
	public Image btnImg;

	public Sprite grayImg;
	public Sprite normalImg;

    public TweenScale tween;

    public Text gameName;

	public Text gameCost;

	public System.Action<MiniGameEntranceItem> callOnClick;

	public DictMiniGame miniGameInfo;

    /// <summary>
    /// A null game leaves the item as it was, and then miniGameInfo may still be null when
    /// UpdateInfo runs.
    /// </summary>
    internal void Init(DictMiniGame miniGame, System.Action<MiniGameEntranceItem> onClick) {
		
		if(miniGame==null)
		{
			return;
		}
			
		miniGameInfo=miniGame;

		callOnClick = onClick;
        gameName.text = DictLocalizationMgr.GetText(string.Format("minigame_game_title_{0}", miniGame.id));
        

		gameCost.text = miniGame.entranceCost.ToString();
		UpdateInfo();
    }

    private void OnDestroy()
    {
			
    }

    public void SetStartButtonEnableFromOutside(bool enabled)
    {
        if (btnStart != null)
        {
            btnStart.interactable = enabled;
            btnStart.enabled = enabled;
        }
    }

	/// <summary>
	/// The greyed state swaps the sprite and stops the scale tween, but the button stays clickable.
	/// </summary>
	void SetBtnInteract(bool value)
	{
		if (value) {
            btnImg.sprite = normalImg;
            tween.enabled = true;
			
		} else {
            btnImg.sprite = grayImg;
            tween.enabled = false;
		}

	}

	


	/// <summary>
	/// Below the unlock level the button is greyed and an error is logged; OnClickStart refuses it.
	/// </summary>
	void UpdateInfo()
	{
		if(Singleton<LevelDataMgr>.Instance.TopLevelID>=miniGameInfo.unlockLevel)
		{
			if(Singleton<MiniGamesMgr>.Instance.GetMiniCoinCount()>=miniGameInfo.entranceCost)
			{
				SetBtnInteract(true);
			}
			else
			{
                SetBtnInteract(false);
			}

		}
		else
		{
			SetBtnInteract(false);
			SelbeRix.Utils.Debugger.LogDError("level unreached");
		}


	}


	public void OnClickStart()
	{
		// A delegate whose Target is null, for example a static method, is never invoked here,
		// nor is a game above the top level.
		if (callOnClick != null&& callOnClick.Target != null
			&& Singleton<LevelDataMgr>.Instance.TopLevelID>=miniGameInfo.unlockLevel)
		{
			callOnClick(this);
		}




	}

}
