/*
 * Shows an animated hand that traces the hint word across the letter buttons and selects them
 * after the player has been idle long enough on early levels. It registers for messages at Start.
 * A level load enables the tip only for levels up to GameConst.AutoTip_MaxLevelID, excluding the
 * teaching level. Answers reset the idle timer, and a popup dialog stops any running demo and
 * blocks further tips. Update accumulates idle time and, once it exceeds
 * GameConst.AutoTip_WaitTime, starts the SimulatePlay coroutine, whose handle doubles as the
 * "playing" flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;

public class AutoSlideTip : MonoBehaviour, IMessageObserver {

	/// <summary>
	/// Cleared by a popup or StopSimulatePlay, and set again only by _enterNewCircle or by reaching
	/// the incorrect-answer count.
	/// </summary>
	private bool _isAllowShowTip = true;
	public GameController gameController;

	public RectTransform handTransform;
	public HintController hintController;


	private Graphic _handGraphics;

	public bool _autoSlideEnabled;

	/// <summary>
	/// Seconds of idle time since the last reset, compared against GameConst.AutoTip_WaitTime in
	/// Update.
	/// </summary>
	private float _waitTime;
	private int _inCorrectTimes;
	/// <summary>
	/// Non-null while a demo runs; SimulatePlay clears it at its end and StopSimulatePlay clears it
	/// when cancelling.
	/// </summary>
	private Coroutine _simulatePlayCoroutine;

	public bool AutoSlideEnabled {
		get { return _autoSlideEnabled; }
		set {
			_autoSlideEnabled = value;
		}
	}

	public bool AutoSlidePlaying {
		get { return _simulatePlayCoroutine != null; }
	}


	void Start() {
		MessageEventMgr.Instance.RegisterObserver(this);
		Init();
	}

	void OnDestroy() {
		MessageEventMgr.Instance.RemoveObserver(this);
	}

	public void Init() {
		handTransform.gameObject.SetActive(false);
		_handGraphics = handTransform.GetComponent<Graphic>();
		if (_simulatePlayCoroutine != null) {
			StopCoroutine(_simulatePlayCoroutine);
		}
	}

	void Update() {
		if (!_autoSlideEnabled) {
			return;
		}
		if (AutoSlidePlaying) {
			return;
		}
		if (!_isAllowShowTip) {
			return;
		}
		_waitTime += Time.deltaTime;
		if (_waitTime > GameConst.AutoTip_WaitTime) {
			tryStartSlideWord();
		}
	}

	private void _enterNewCircle() {
		Debugger.LogD("_enterNewCircle");
		_waitTime = 0;
		_isAllowShowTip = true;
		_inCorrectTimes = 0;
	}

	private void _processOnCorrectAnswer() {
		if (AutoSlideEnabled) {
			_enterNewCircle();
		}
	}

	private void _processOnInCorrectAnswer() {
		_waitTime = 0;
		_inCorrectTimes++;
		// On the AutoTip_InCorrectAnswerCount-th wrong answer in a row, _waitTime ends up equal to
		// the full wait time, so the next Update pushes it past the threshold and the demo starts
		// on the next frame instead of after another idle period.
		if (_inCorrectTimes >= GameConst.AutoTip_InCorrectAnswerCount) {
			_inCorrectTimes = 0;
			_isAllowShowTip = true;
			//防止出现答案是以特定顺序给出的情况，无限循环卡死紫屏
			_waitTime += GameConst.AutoTip_WaitTime;
		}
	}

	private void _processOnLevelLoad() {
		// The teaching level always disables the tip, even if its ID is at or below
		// AutoTip_MaxLevelID.
		if(Singleton<LevelDataMgr>.Instance.CurrentLevelID == GameConst.LevelID_Teach_SlideWord){
			AutoSlideEnabled = false;
		} else if (Singleton<LevelDataMgr>.Instance.CurrentLevelID <= GameConst.AutoTip_MaxLevelID) {
			AutoSlideEnabled = true;
			_enterNewCircle();
		} else {
			AutoSlideEnabled = false;
		}
	}

	private void tryStartSlideWord() {
		// Skips while the player is pressing, so the demo never competes with a live selection.
		if (gameController.IsPress || AutoSlidePlaying) {
			return;
		}
		List<int> moveIDPath = hintController.HintWordPath;
		_simulatePlayCoroutine = StartCoroutine(SimulatePlay(moveIDPath));
	}

	/// <summary>
	/// moveIDPath must hold at least one ID, since the hand starts on the first button.
	/// </summary>
	IEnumerator SimulatePlay(List<int> moveIDPath) {
		Debugger.LogD("SimulatePlay...");
		float total_tween_time = 0.6f;
		//重置手型透明度
		if (handTransform != null) {
			handTransform.DOKill();
		}
		handTransform.localPosition = gameController.GetCharButtonByID(moveIDPath[0]).transform.localPosition;
		handTransform.gameObject.SetActive(true);
		handTransform.GetComponent<Graphic>().color = new Color(1f, 1f, 1f, 0f);
		//淡入效果
		_handGraphics.DOColor(Color.white, 0.4f);

		yield return new WaitForSeconds(0.5f);//出现后等待0.5s再进行

		List<Vector3> movePosPath = new List<Vector3>();
		foreach (int id in moveIDPath) {
			CharButton charButton = gameController.GetCharButtonByID(id);
			movePosPath.Add(charButton.transform.localPosition);
		}
		handTransform.DOLocalPath(movePosPath.ToArray(), total_tween_time, PathType.CatmullRom).SetEase(Ease.Linear);

		// Buttons are entered one per time slice so the selection keeps pace with the 0.6 s tween;
		// with 4 letters each step waits 0.15 s.
		for (int i = 0; i < moveIDPath.Count; i++) {
			CharButton charButton = gameController.GetCharButtonByID(moveIDPath[i]);
			gameController.AutoOnCharacterButtonPointerEnter(charButton, false);
			yield return new WaitForSeconds(total_tween_time / (moveIDPath.Count));
		}

		yield return new WaitForSeconds(1);

		_handGraphics.DOColor(new Color(1f, 1f, 1f, 0f), 0.3f);
		yield return new WaitForSeconds(0.3f);

		// Clears the simulated selection and ends it as a normal selection would, then drops the
		// handle so Update may schedule another demo.
		gameController.ResetPressedButtons();
		gameController.OnFinishSelectEnd();
		_simulatePlayCoroutine = null;
		yield return true;
	}

	/// <summary>
	/// Cancels a demo by hiding the hand at once rather than fading it, and blocks new tips until
	/// the next reset.
	/// </summary>
	public void StopSimulatePlay() {
		_isAllowShowTip = false;
		handTransform.gameObject.SetActive(false);//彻底隐藏
		if (_simulatePlayCoroutine != null) {
			StopCoroutine(_simulatePlayCoroutine);
			_simulatePlayCoroutine = null;
		}
		gameController.ResetPressedButtons();
		gameController.OnFinishSelectEnd();
	}

	public IList<string> ListNotificationInterests() {
		IList<string> result = new List<string>();
		result.Add("msg_on_answer_correct");
		result.Add("msg_on_answer_incorrect");
		result.Add("msg_level_on_load");
		result.Add("msg_pop_dialog");
		return result;
	}

	public void handleNotification(MessageEvent notification) {
		switch (notification.Name) {
			case "msg_on_answer_correct":
				_processOnCorrectAnswer();
				break;
			case "msg_on_answer_incorrect":
				_processOnInCorrectAnswer();
				break;
			case "msg_level_on_load":
				_processOnLevelLoad();
				break;
			case "msg_pop_dialog": {
					_isAllowShowTip = false;
					StopSimulatePlay();
					break;
				}
		}
	}

}
