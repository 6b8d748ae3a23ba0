/*
 * Runs a scripted tutorial over two fixed word paths. The board is dimmed, each word's letter
 * buttons are moved one by one onto an upper layer, then a hand sprite traces the word while the
 * controller presses the buttons itself. Update keeps restarting that demonstration while teaching
 * is on and the player is not pressing. SetNextWordToTeachingLayer moves on to the next word and
 * ends the tutorial after the last one. HintController reads IsTeaching to block hints, and a
 * correct answer hides the tip text.
 */
using System;
using System.Collections.Generic;
using SelbeRix.Utils;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class TeachController : MonoBehaviour,IMessageObserver
{
	public GameController gameController;
	public bool IsTeaching { get; private set; }
	public bool SimulatePlaying {
		get { return _simulatePlayCoroutine != null; }
	}

    public Transform teachUpperLayer;
    public Transform charButtonLayer;
    public Image maskLayer;
    public RectTransform handTransform;
    public CanvasGroup cgContent;
    public Text textTeachContent;

    private Coroutine _simulatePlayCoroutine;
	private int _teachWordCount = 0;
	private SolutionStruct standardSolution;
	/// <summary>
	/// StartTeachingMode sets this to -1 so the first advance selects word 0.
	/// </summary>
	private int _curTeachWordIndex = 0;
	/// <summary>
	/// Stays false while a word's buttons are still moving to the upper layer; the demo starts only
	/// once all of them are there.
	/// </summary>
	private bool _allowSimulatePlay = false;
    private Graphic _maskGraphics;
    private Graphic _handGraphics;

    void Start()
    {
        MessageEventMgr.Instance.RegisterObserver(this);
    }

    private void OnDestroy()
    {
        MessageEventMgr.Instance.RemoveObserver(this);
    }

    public void InitData()
    {
    }

    /// <summary>
    /// Caches the mask and hand graphics that the fades later tween, so it must run before those
    /// fades.
    /// </summary>
    public void Init()
    {
        handTransform.gameObject.SetActive(false);
        IsTeaching = false;
		_allowSimulatePlay = false;
        _maskGraphics = maskLayer.GetComponent<Graphic>();
        _handGraphics = handTransform.GetComponent<Graphic>(); 

        if (_simulatePlayCoroutine != null) {
            StopCoroutine(_simulatePlayCoroutine);
        }

    }

    /// <summary>
    /// Retried every frame; TryStartSlideWord checks the press state, readiness and whether a demo
    /// is already running.
    /// </summary>
    void Update()
    {
        if (IsTeaching)
        {
            TryStartSlideWord();
        }
    }

    #region 进入中断教学模式

    public void TeachingModeEntrance(float delay)
    {
        StartCoroutine(StartTeachingMode(delay));
    }

    /// <summary>
    /// Order matters: the solution is built and Init caches the mask graphic before the fade uses
    /// it. The mask starts fully transparent and fades to half black after the delay. The first
    /// word is then moved up, and 1.2 s later the demo is tried.
    /// </summary>
    public IEnumerator StartTeachingMode(float delay)
    {
        TextGameSolution();
        Init();
        gameController.SetGameCanvasEnabled(false);
        Debugger.LogD("EnterTeachingMode!!!");
		maskLayer.gameObject.SetActive(true);
		maskLayer.GetComponent<Image>().color = new Color(0,0,0,0f);
		gameController.OnFinishSelect(true);
		IsTeaching = true;
		_curTeachWordIndex = -1;
        gameController.LastPressedTime = Time.time;
		yield return new WaitForSeconds(delay);
		_maskGraphics.DOColor(new Color(0,0,0,0.5f),0.3f);

		gameController.SetGameCanvasEnabled(true);
		bool nextWordOk = SetNextWordToTeachingLayer();
		if (nextWordOk)
		{
			yield return new WaitForSeconds(1.2f);
			TryStartSlideWord();
		}

    }

	public void ExitTeachingMode()
    {
        IsTeaching = false;
		 _maskGraphics.DOColor(new Color(0,0,0,0),.3f);
		// The mask is turned off and the forced-slide-over message sent after 0.35 s, just after
		// the 0.3 s fade ends.
		GameUtils.WaitForSecondsDo(0.35f, delegate
		{
			maskLayer.gameObject.SetActive(false);
			MessageEventMgr.Instance.SendNotification("msg_teach_force_slide_over", null, string.Empty);
		});
    }

	public void OnGameExit()
	{
        StopSimulatePlay();
        _maskGraphics.DOColor(new Color(0, 0, 0, 0), .3f);
		Debugger.LogD("OnGameTeaching Exit");
	}
    
	/// <summary>
	/// Past the last path it exits teaching and returns false. The first word moves after 0.2 s,
	/// later words after 1 s.
	/// </summary>
	public bool SetNextWordToTeachingLayer()
	{
		_curTeachWordIndex++;

		if (_curTeachWordIndex >= standardSolution.wordSolutionList.Count)
        {
            ExitTeachingMode();
            return false;
        }
            

		GridPath aNewPath = standardSolution.wordSolutionList[_curTeachWordIndex];
		float delay = 0.2f;
		if(_curTeachWordIndex > 0)
		{
			delay = 1f;
		}

		StartCoroutine(SetVec2PathToTeachingLayer(aNewPath, delay));
		return true;
	}

	/// <summary>
	/// Demo playback is blocked and any running demo stopped before buttons move. Each button is
	/// reparented 0.1 s after the previous one, keeping its world position: four cells take 0.4 s
	/// after the delay.
	/// </summary>
	IEnumerator SetVec2PathToTeachingLayer(GridPath path, float delay)
	{
		_allowSimulatePlay = false;
		StopSimulatePlay();
		
        yield return new WaitForSeconds(delay);
		for (int i = 0; i <= path.Distance(); i++)
		{
			CharButton charButton = gameController.GetCharButtonByPos(path.GetMidVecByIndex(i));

			yield return new WaitForSeconds(0.1f);
            
            charButton.transform.SetParent(charButtonLayer, true);
		}
		_allowSimulatePlay = true;
		yield return true;
	}

	/// <summary>
	/// Skipped while the player is pressing; the handle checked through SimulatePlaying keeps a
	/// running demo from being started twice.
	/// </summary>
	public void TryStartSlideWord()
	{
		if(gameController.IsPress)
			return;

		if (_allowSimulatePlay)
		{
            if (!SimulatePlaying)
            {
                GridPath path = standardSolution.wordSolutionList[_curTeachWordIndex];
                _simulatePlayCoroutine = StartCoroutine(SimulatePlay(path));
            }
		}
	}

	IEnumerator SimulatePlay(GridPath path)
	{
		// 0.4 s per step: the four-cell first word has 3 steps, so 1.2 s.
		float timeTotal = 0.4f * path.Distance();
        _showTeachContent(true, true);
        _updateTeachContent();
        
        if (handTransform != null)
			handTransform.DOKill();

		// The hand appears on the first cell and fades in over 0.4 s before moving.
		handTransform.localPosition = gameController.basicGrid.GetCell3DPositon(path.gridList[0], true);
        handTransform.gameObject.SetActive(true);
        handTransform.GetComponent<Graphic>().color = new Color(1, 1, 1, 0);
        _handGraphics.DOColor(Color.white, 0.4f);
        yield return new WaitForSeconds(0.5f);
        List<Vector3> movePath = new List<Vector3>();
        foreach (var pos in path.gridList )
        {
            movePath.Add(gameController.basicGrid.GetCell3DPositon(pos, true));
        }
        // The start cell is dropped because the hand is already there; the tween covers only the
        // remaining cells.
        movePath.RemoveAt(0);
		handTransform.DOLocalPath(movePath.ToArray(),timeTotal).SetEase(Ease.Linear);
		for (var i=0; i <= path.Distance(); i++)
		{
			CharButton charButton = gameController.GetCharButtonByPos(path.GetMidVecByIndex(i));
			gameController.AutoOnCharacterButtonPointerEnter(charButton, false);
			// The first cell waits half a step and later ones a full step, so each press comes
			// half a step before the hand arrives. For 3 steps, presses fall at 0, 0.2, 0.6 and
			// 1.0 s, while the hand reaches cells 1 to 3 at 0.4, 0.8 and 1.2 s.
			if (i == 0)
			{
				yield return new WaitForSeconds(timeTotal / path.Distance() / 2);
			}
			else
			{
				yield return new WaitForSeconds(timeTotal / path.Distance());
			}
		}
        
        yield return new WaitForSeconds(1);
        _handGraphics.DOColor(new Color(1, 1, 1, 0), 0.3f);
        yield return new WaitForSeconds(0.3f);
		// After the fade-out, pressed buttons are reset, the selection is closed, and the handle
		// is cleared so Update can start the next loop.
		gameController.ResetPressedButtons();
		gameController.OnFinishSelectEnd();
        _simulatePlayCoroutine = null;
        yield return  true;

    }

    /// <summary>
    /// Hides the hand, stops the demo and resets the pressed buttons; it also works when no demo is
    /// running.
    /// </summary>
    public void StopSimulatePlay() {
        handTransform.gameObject.SetActive(false);
        if (_simulatePlayCoroutine != null) {
            StopCoroutine(_simulatePlayCoroutine);
            _simulatePlayCoroutine = null;
        }
        gameController.ResetPressedButtons();
        gameController.OnFinishSelectEnd();
    }

    private void _updateTeachContent() {
        
        // The tip text key follows the word: word 0 reads teach_content_step_1.
        int stepId = _curTeachWordIndex + 1;

        string keyText = String.Format("teach_content_step_{0}", stepId);
        string teachText = DictLocalizationMgr.GetText(keyText);


        textTeachContent.text = teachText;
    }

    private void _showTeachContent(bool isShow, bool withAnimation) {

        // An animated show enables the panel and fades it in only when it is fully transparent,
        // and an animated hide does nothing. A non-animated call sets alpha to 0 and the active
        // state directly.
        if (withAnimation)
        {
            if (isShow)
            {
                cgContent.gameObject.SetActive(true);
                if (cgContent.alpha <= 0f)
                {
                    StartCoroutine(FadeEffect.fadeCanvasGroup(cgContent, isShow, 0.5f, 1f, false));
                }           
            }
        }
        else
        {
            cgContent.alpha = 0;
            cgContent.gameObject.SetActive(isShow);
        }
    }

    #endregion

    public IList<string> ListNotificationInterests()
    {
        IList<string> noticationList = new List<string>();
        noticationList.Add("msg_on_answer_correct");
        return noticationList;
    }

    public void handleNotification(MessageEvent notification)
    {
        switch (notification.Name)
        {
            case "msg_on_answer_correct":
                _showTeachContent(false, false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Builds the two fixed tutorial paths: four cells along row y=3, then five cells bending
    /// through rows 2 and 1.
    /// </summary>
    public void TextGameSolution()
    {
        standardSolution = new SolutionStruct();
        GridPath path = new GridPath();

        path.addGridPos(new Vec2(0,3));
        path.addGridPos(new Vec2(1, 3));
        path.addGridPos(new Vec2(2, 3));
        path.addGridPos(new Vec2(3, 3));

        standardSolution.wordSolutionList.Add(path);

        path = new GridPath();
        path.addGridPos(new Vec2(3,2));
        path.addGridPos(new Vec2(2, 2));
        path.addGridPos(new Vec2(1, 2));
        path.addGridPos(new Vec2(1, 1));
        path.addGridPos(new Vec2(2, 1));
        standardSolution.wordSolutionList.Add(path);
    }


}
