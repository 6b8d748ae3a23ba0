/*
 * Drives one letter tile of a word grid. The tile loads its letter and first-letter colour from
 * LevelDataMgr by button ID, tracks a press and hint state, and plays DOTween animations for
 * falling in, shaking, elimination and shuffling. A pool reuses tiles: IRecycledInit runs Init,
 * IRecycledReset runs Reset, and InitWithButtonID must follow either one so the ID, letter and
 * colour are set. Presses and hints show the cover and hint images and change the text colour;
 * OnCancelPress and OnCancelHinted undo them. An optional coin or star reward prefab is spawned
 * under rewardLayer, and a static counter shared by all tiles counts first letters until
 * ResetGlobalColorIndex clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelbeRix.Utils;
using SelbeRix.Word;
using UnityEngine.UI;
using DG.Tweening;

public class CharButton : MonoRecyclableObject
{
    public enum State
    {
        Free,
        Unpressed,
        Pressed,
        Hinted,
        WrongAnswerTween,
        EliminateTween,
    }

    public GameObject content;
    public Image bottomImage;
    public Image hintImage;
    public Image coverImage;
    public Transform rewardLayer;
    public Transform	effectLayer;
    public BasicEventTrigger triggerArea;
    public Image connectArrow;
    public CanvasGroup cgContent;



    private RectTransform _rectRransform;
    private NormalCoinItem normalCoinItem;
    private PuzzleStarItem puzzleStarItem;
    [SerializeField]
	private Text	textChar;

    [SerializeField]
    public Vec2 real_coordinate;


    /// <summary>
    /// Static, so every CharButton adds to the same count; InitWithButtonID increments it once per
    /// first letter.
    /// </summary>
    private static int s_globalColorIndex = 0; // 总是从0开始， 使得最前面的颜色 总是相同的。 

    /// <summary>
    /// Set only for first letters in InitWithButtonID, and cleared by every Reset, so
    /// UpdateCharBottomBg falls back to the normal bottom for other tiles.
    /// </summary>
    private int _colorIndex = GameConst.EmptyValue; // 设置这个字母的颜色。 
    private State _state = State.Free; // 字母状态， 
    /// <summary>
    /// Holds Vector3.one until Init copies the prefab's cover scale into it.
    /// </summary>
    private Vector3 _coverScaleOriginal = 1.0f * Vector3.one;


    public CharButton()
    {
    }

    /// <summary>
    /// False only while the state is EliminateTween, which covers elimination and shuffle-out.
    /// OnEliminateTweenFinish and Reset set the state back to Free.
    /// </summary>
    public bool CanReuse
    {
        get
        {
            if (state == State.EliminateTween)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Fetched once on first use and then cached.
    /// </summary>
    public RectTransform rectTransform
    {
        get
        {
            if (_rectRransform == null)
            {
                _rectRransform = GetComponent<RectTransform>();
            }
            return _rectRransform;
        }
    }

    public NormalCoinItem NormalCoin
    {
        get
        {
            return normalCoinItem;
        }
    }

    public PuzzleStarItem PuzzleStar
    {
        get
        {
            return puzzleStarItem;
        }
    }

	public static void ResetGlobalColorIndex()
	{
		s_globalColorIndex = 0;
	}


    public int ColorIndex{get{ return _colorIndex;}}
	public State state{get{ return _state;}}
	public int ButtonID {
        get
        {
            return _buttonID;
        }
        set
        {
            _buttonID =  value;
        }
    }
    /// <summary>
    /// Reads the label, so it is only meaningful after UpdateCharValue has run for the current
    /// ButtonID.
    /// </summary>
    public string character {get {return textChar.text;}}

    public void UpdateCharValue()
	{
		// Looks the letter up by ButtonID, so ButtonID has to be assigned before this call.
		textChar.text = LevelDataMgr.Instance.GetCharValueByCellId(ButtonID).ToString();
    }

	public void UpdateCharBottomBg()
	{
		if(_colorIndex != GameConst.EmptyValue)
		{
			bottomImage.sprite = GameSprites.Instance.GetFirstLetterSprite(_colorIndex).charBottom;
		}
		else
		{
			bottomImage.sprite = GameSprites.Instance.charBottomNormal;	// 设置成完全没有第一个字母的碰撞。
		}
    }

    public bool IsTheFirstLetter()
    {
		return LevelDataMgr.Instance.GetContentInfoByID(ButtonID).TypeId == (int)TypeContent.Entrance; 
	}

	/// <summary>
	/// Only swaps the bottom sprite; the colour index and the cover and hint sprites stay as they
	/// are.
	/// </summary>
	public void UseRandomBottomBg()
	{
		bottomImage.sprite = GameSprites.Instance.GetRandomCharBottomSprite();
    }

    bool _withReward = false;
    public bool WithReward { get { return _withReward; } }



    public void SetTweenComplete()
    {
        // Kills tweens whose target is the root transform. Shake animates the content child, so it
        // is not a target here.
        transform.DOKill();
    }

    public override void IRecycledInit(object arg = null)
    {
        Init();
    }

	public void Init()
	{
		// Captures the prefab's cover scale before any Reset writes it;
		// onNewAddEffecttivePress and Reset restore the cover to this value.
		_coverScaleOriginal = coverImage.transform.localScale;
		// Reset runs twice: once so SetReward and the rest start from a clean tile, and again
		// once they are done.
		Reset();
        SetUnrecyclable();
		SetExposed();
        // Removing any reward children here means a pooled tile never carries over a coin or star
        // from its last use.
        SetReward(false, true);
		ButtonID = 0;
		Reset();
    }

	/// <summary>
	/// Unlike Init, this keeps the reward layer and the stored cover scale, and it leaves ButtonID
	/// unchanged.
	/// </summary>
	public override void IRecycledReset(object arg = null)
    {
		SetUnrecyclable();
		SetExposed();
		Reset();
    }

     public void SetInnerScale(Vector3 p_vec3Scale)
     {
            content.transform.localScale = p_vec3Scale;
     }

    public float GetInnerScale()
    {
        return content.transform.localScale.x;
    }


    // 初始化字母button
    public void InitWithButtonID(int buttonID)
    {
        ButtonID = buttonID;

        UpdateCharValue();

		if(IsTheFirstLetter())
		{
			// For example, an ID of 3005 gives colour 2, while any ID up to 1000 gives colour 0.
			_colorIndex = _getColorIndexByButtonID(buttonID);
			
			UpdateCharBottomBg();

			// The counter only counts first letters here; the colour itself comes from the button
			// ID. At 10 or more it logs an error but keeps going.
			s_globalColorIndex ++;
            if(s_globalColorIndex >= 10)
            {
                Debugger.LogDError("globalColorIndex is out of control: " + s_globalColorIndex);
            }

            // Gives the cover and hint images the tile's own colour, so a press or hint without a
            // colour index still shows that colour.
            coverImage.sprite = bottomImage.sprite;
            hintImage.sprite = bottomImage.sprite;
        }
		else
		{
			UpdateCharBottomBg();
		}
	}


	// buttonID 大于1000， 表示切换过主题。  
	private int _getColorIndexByButtonID(int buttonID)
	{
		// 1000 itself takes the else branch and gives 0. 1500 gives 1500/1000 - 1 = 0, and 2000
		// gives 1.
		if(buttonID > 1000)
		{
            return buttonID / 1000 - 1;// 第一个颜色从1000开始。 减去一!
        }
		else
		{
			return 0;
		}
	}




    bool hinted = false;
    private int _buttonID;

    /// <summary>
    /// Returns the tile to a free, unpressed look but leaves ButtonID, the letter text, the bottom
    /// sprite and the reward untouched.
    /// </summary>
    public void Reset()
    {
        _state = State.Free;
        hinted = false;
        
		_colorIndex = GameConst.EmptyValue;

        SetTweenComplete();

        gameObject.SetActive(true);
        // Shrinking and rotating tweens leave the root scaled to zero or turned, so the scale and
        // rotation are restored after those tweens are killed.
        gameObject.transform.localScale = Vector3.one;
        transform.rotation =Quaternion.Euler(Vector3.zero);

        content.SetActive(true);
        bottomImage.gameObject.SetActive(true);
        hintImage.gameObject.SetActive(false);
        coverImage.gameObject.SetActive(false);
        HideConnectFrom();

        SetTriggerEnable(true);

        textChar.color = MonoSingleton<GameTween>.Instance.CharacterButtonUnpressedColor;

        ColorThemeType colorType = LevelDataMgr.Instance.TopColorTheme;


        coverImage.transform.localScale = _coverScaleOriginal;
     }

    public void SetTriggerEnable(bool enabled = true)
    {
		triggerArea.gameObject.SetActive(enabled);
    }

    public void SetDisableAndRecycable(){
        SetRecyclable();
        gameObject.SetActive(false);
	}

	public void CharacterButtonEnable()
	{
		gameObject.SetActive (true);
	}


    /// <summary>
    /// If a reward child already exists, asking for another only logs an error and keeps the old
    /// one. isShowNow is passed on to whichever item component the prefab has.
    /// </summary>
    public void SetReward(bool withReward, bool isShowNow=true)
    {
        _withReward = withReward;
        if (withReward)
        {
            if (rewardLayer.childCount == 0)
            {
                string itemName = string.Empty;
                // Modes other than Normal and Daily leave the name empty, and the prefab is still
                // loaded with it.
                if (GameApp.Mode == GameMode.Normal)
                    itemName = "NormalCoinItem";
                else if (GameApp.Mode == GameMode.Daily)
                    itemName = "PuzzleStarItem";


                GameObject rewardPrefab = PrefabMgr.Instance.loadItemPrefab(itemName);
                GameObject rewardGo = GameObject.Instantiate(rewardPrefab);
                rewardGo.transform.SetParent(rewardLayer,false);
                rewardGo.transform.localScale = Vector3.one;

                rewardGo.transform.localPosition = Vector3.zero;

                // The prefab carries one of these two components, so the other lookup stays null.
                // The null checks below and in ShowRewardEffect rely on that.
                normalCoinItem = rewardGo.GetComponent<NormalCoinItem>();
                puzzleStarItem = rewardGo.GetComponent<PuzzleStarItem>();
            }
            else
            {
                Debug.LogError("already have something in rewardLayer");
            }
        }
        else
        {
            normalCoinItem = null;
            puzzleStarItem = null;
            Utility.RemoveAllChildren(rewardLayer);
        }

        if(isShowNow)
        {
            if(normalCoinItem != null)
                normalCoinItem.showCoin(true);

            if(puzzleStarItem != null)
                puzzleStarItem.showCoin(true);
        }
        else
        {
            if(normalCoinItem != null)
                normalCoinItem.showCoin(false);

            if(puzzleStarItem != null)
                puzzleStarItem.showCoin(false);
        }
    }

    /// <summary>
    /// The coin is checked before the star. The coroutine runs on this tile, so deactivating the
    /// tile stops it.
    /// </summary>
    public void ShowRewardEffect(bool isShow)
    {
        if (normalCoinItem != null)
        {
            StartCoroutine(normalCoinItem.ShowFadeEffect(isShow));
            return;
        }

        if (puzzleStarItem != null)
        {
            StartCoroutine(puzzleStarItem.ShowFadeEffect(isShow));
            return;
        }
        Debugger.LogDError("error here...");
    }

	public void OnEffectivePress(int colorIndex = GameConst.EmptyValue)
	{
		// A second press on an already pressed tile does nothing, so the effect is not spawned
		// twice.
		if(state != State.Pressed){
			_state = State.Pressed;
			// Moving the tile to the end of its parent's children draws it above its neighbours.
			rectTransform.SetAsLastSibling();
			coverImage.gameObject.SetActive(true);

			if(colorIndex != GameConst.EmptyValue)
			{
				// With no colour passed, the cover keeps its current sprite, which for a first
				// letter was set to its own colour in InitWithButtonID.
				coverImage.sprite = GameSprites.Instance.GetFirstLetterSprite(colorIndex).charBottom;
			}
			else
			{
				// A tile with no first-letter colour takes the first colour.
				colorIndex = _colorIndex != GameConst.EmptyValue ? _colorIndex : 0;
			}

            textChar.color = MonoSingleton<GameTween>.Instance.CharacterButtonPressedColor;


			// 清除之前这个效果。
            Utility.RemoveAllChildren(coverImage.transform);
          	// colorIndex indexes pressedEffect directly.
          	GameObject effect = GameObject.Instantiate(GameEffect.Instance.pressedEffect[colorIndex]);
			effect.SetActive(true);
			effect.transform.SetParent(coverImage.transform, false);
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = 1.6f *  Vector3.one;
		}
	}


	public void ShowConnectFrom(CharButton lastCharButton)
	{
		if(GameConst.ShowConnectArrow){
			// The arrow sits halfway between the two tiles and points from the previous tile to
			// this one. For example, a previous tile at (0,0) and this one at (0,2) give the
			// position (0,1) and an angle of 90 degrees.
			Vector3 pos = (lastCharButton.transform.position + transform.position) / 2.0f;
			float angle = Vector3.SignedAngle(Vector3.right, transform.position - lastCharButton.transform.position, Vector3.forward);
			connectArrow.gameObject.SetActive(true);
			connectArrow.transform.position = pos;
			connectArrow.transform.eulerAngles = new Vector3(0, 0, angle);
		}
	}

	public void HideConnectFrom()
	{
		if(GameConst.ShowConnectArrow){
			connectArrow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Puts the cover back to the scale that Init captured.
	/// </summary>
	public void onNewAddEffecttivePress()
	{
		coverImage.transform.localScale = _coverScaleOriginal;
	}

	public void OnCancelPress()
	{
		if(_state == State.Pressed)
		{
			// A hinted tile goes back to Hinted and keeps its pressed text colour. Only a tile
			// that was never hinted gets the unpressed colour.
			_state = hinted ? State.Hinted : State.Unpressed;
			coverImage.gameObject.SetActive(false);
			HideConnectFrom();

			if(_state == State.Unpressed)
			{
                textChar.color = MonoSingleton<GameTween>.Instance.CharacterButtonUnpressedColor;
			}
		}
	}

	/// <summary>
	/// Sets the hinted flag but not the state. The state becomes Hinted only when a press on this
	/// tile is cancelled.
	/// </summary>
	public void OnHinted(int colorIndex = GameConst.EmptyValue)
	{
        hinted = true;
        hintImage.gameObject.SetActive(true);
        if(colorIndex != GameConst.EmptyValue)
        {
            hintImage.sprite = GameSprites.Instance.GetFirstLetterSprite(colorIndex).charBottom;
        }
        Shake();
        textChar.color = MonoSingleton<GameTween>.Instance.CharacterButtonPressedColor;
    }

	public void OnCancelHinted(bool recover_char_color)
	{
		hinted = false;
		bottomImage.gameObject.SetActive (true);
		hintImage.gameObject.SetActive (false);
		HideConnectFrom ();

		// A tile that is still pressed keeps its pressed colour, even when the caller asks for the
		// colour to be restored.
		if (recover_char_color && state != State.Pressed) {
			textChar.color = MonoSingleton<GameTween>.Instance.CharacterButtonUnpressedColor;
		}
	}

	public void OnMoveTween(Vector3 target_pos, float delay = 0)
	{
        transform.DOLocalMove(target_pos, MonoSingleton<GameTween>.Instance.character_button_fall_time);
    }

    /// <summary>
    /// Turning off the trigger area first stops input during the 0.2 s shrink. The tile returns to
    /// the pool only when the tween completes.
    /// </summary>
    public void OnEliminateTween()
    {
		_state = State.EliminateTween;

		triggerArea.gameObject.SetActive(false);
        transform.DOScale(Vector3.zero, 0.2f).OnComplete(OnEliminateTweenFinish);
    }

    /// <summary>
    /// The state has to be set back to Free here, or CanReuse would stay false after the tile goes
    /// back to the pool.
    /// </summary>
    private void OnEliminateTweenFinish()
    {
        SetTweenComplete();
        _state = State.Free;
        SetDisableAndRecycable();
    }

    /// <summary>
    /// The tile spins to 180 degrees and shrinks over 0.4 s, but it is not recycled. Its state
    /// stays EliminateTween until Reset runs.
    /// </summary>
    public void OnShuffleDisappearTween()
    {
        _state = State.EliminateTween;

        triggerArea.gameObject.SetActive(false);

        transform.DORotate(new Vector3(0,0,180), 0.4f, RotateMode.Fast);
        transform.DOScale(Vector3.zero, 0.4f);
    }

    /// <summary>
    /// Starts at -180 degrees and scale zero, then adds 180 in local space, so the tile ends
    /// upright at full size after 0.4 s.
    /// </summary>
    public void OnShuffleAppearTween()
    {
        transform.localScale = Vector3.zero;
        transform.eulerAngles = new Vector3(0,0,-180);

        transform.DORotate(new Vector3(0,0,180), 0.4f, RotateMode.LocalAxisAdd);
        transform.DOScale(Vector3.one, 0.4f);
    }


    /// <summary>
    /// Spins at 1800 degrees per second for dur seconds of game time, then snaps back to no
    /// rotation.
    /// </summary>
    IEnumerator Rotate(float dur)
    {
        float t = Time.time;
        while (Time.time - t < dur)
        {
            this.transform.Rotate(Vector3.forward, 1800 * Time.deltaTime);
            yield return null;
        }
        this.transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    // 初始化时字母球逐个下落的效果。 
    public void TweenOnInit(Vector3 frompos, Vector3 targetpos, float delay, bool audio)
    {
        // Kills any running root tween so that an earlier move cannot fight this one.
        SetTweenComplete();
        
        transform.localPosition = frompos;

        // The sound plays only when the fall finishes, and only when audio is true.
        if (audio)
            transform.DOLocalMove(targetpos, MonoSingleton<GameTween>.Instance.character_button_init_dur).SetEase(MonoSingleton<GameTween>.Instance.character_button_init_curve).OnComplete(AudioOnCharButtonInit);
        else
            transform.DOLocalMove(targetpos, MonoSingleton<GameTween>.Instance.character_button_init_dur).SetEase(MonoSingleton<GameTween>.Instance.character_button_init_curve);
    }


    // 抖动字母Button。 
    public void Shake()
    {
        float t = 0.08f;

        // The shake rotates the content child rather than the root, so it can run alongside moves
        // and scales on the root.
        Transform target = content.transform;

        Sequence seq = DOTween.Sequence();
        // The swings shrink from 7 to 5.6 to 2.8 degrees each way and end at 0. Seven steps of
        // 0.08 s make the shake last 0.56 s.
        seq.Append(target.DOLocalRotate(new Vector3(0, 0, 7), t)).
            Append(target.DOLocalRotate(new Vector3(0, 0, -7), t)).

            Append(target.DOLocalRotate(new Vector3(0, 0, 280f / 50f), t)).
            Append(target.DOLocalRotate(new Vector3(0, 0, -280f / 50f), t)).

            Append(target.DOLocalRotate(new Vector3(0, 0, 280f / 100f), t)).
            Append(target.DOLocalRotate(new Vector3(0, 0, -280f / 100f), t)).
             
            Append(target.DOLocalRotate(new Vector3(0, 0, 0f), t));

        seq.Play();
    }


    void AudioOnCharButtonInit()
    {
        AudioUtils.PlaySound(Audios.huaci_10.ToString());
    }

	public void SetTriggerPosition(Vector3 position, bool local)
	{
	}
}
