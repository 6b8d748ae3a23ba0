/*
 * Registers itself as a backdoor command listener a second after Start and unregisters on destroy.
 * Call lowercases each incoming command and compares it with a fixed set of names. A match changes
 * save data, coins, cheat flags or the ad cooldown, or opens an info dialog, and sets handled. A
 * handled command shows a success dialog, sends "msg_cheat_command_over" and runs the exit
 * animation of the BaseView on the same object. Any other command gets an "UnAvailable Command"
 * dialog.
 */
using System.Collections;
using System.Collections.Generic;
using SelbeRix.App;
using SelbeRix.Backdoor;
using SelbeRix.Utils;
using UnityEngine;

public class GameBackDoor : MonoBehaviour, IBackdoorListener
{
	private void Start()
	{
		base.StartCoroutine(this.StartLater());
	}

	private void OnDestroy()
	{
		BackdoorService.RemoveCommandListener(this);
	}

	private IEnumerator StartLater()
	{
		yield return new WaitForSeconds(1f);
		BackdoorService.AddCommandListener(this);
		// view is fetched in the same step as registration, because the handled branch of Call
		// runs its exit animation.
		this.view = base.GetComponent<BaseView>();
		yield break;
	}

	public void Call(BackdoorCommand callCommand)
	{
		Debugger.LogD("GameBackDoor command: " + callCommand.Command.ToLower());
		// The checks below are separate ifs with distinct names, so at most one of them matches a
		// given command.
		bool handled = false;
		// A command equal to the saved "bdcode" parameter ends the call at once, with no dialog
		// and no notification.
		if (callCommand.Command.ToLower().Equals(DataStorage.GetString(AppService.CATEG_APPPARAMS, "bdcode", string.Empty)))
		{
			return;
		}
		// This command only sets handled, so it shows the success dialog and exits without
		// changing anything.
		if (callCommand.Command.ToLower().Equals("hzadtest"))
		{
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("buildtime"))
		{
			string buildInfo = Utility.GetBuildInfo();
			NativeAlertDialog.OpenAlertDialog("BuildTime", buildInfo, "ok", null);
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("gotolevel"))
		{
			int levelId;
			// Input that is not a number, such as "abc", leaves TopLevelID unchanged but still
			// counts as handled and shows the success dialog.
			if (int.TryParse(callCommand.InputValue, out levelId))
			{
				Singleton<LevelDataMgr>.Instance.TopLevelID = levelId;
			}
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("clearcd"))
		{
			AdsManager.ClearAdCDNow();
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("showleftcd"))
		{
			float leftNextAdTime = AdsManager.GetLeftNextAdTime();
			NativeAlertDialog.OpenAlertDialog("剩余时间", leftNextAdTime.ToString(), "Ok", null);
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("subcoin"))
		{
			// int.Parse throws on input that is not a number, so unlike gotolevel this stops Call
			// before any dialog appears.
			Singleton<ItemDataMgr>.Instance.UseItem(ItemType.coin, int.Parse(callCommand.InputValue));
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("addcoin"))
		{
			Singleton<ItemDataMgr>.Instance.AddItem(ItemType.coin, int.Parse(callCommand.InputValue), ItemSourceType.FromBackDoor, MiniGameID.None);
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("addminicoin"))
		{
			Singleton<MiniGamesMgr>.Instance.AddMiniCoin(int.Parse(callCommand.InputValue), ItemSourceType.FromBackDoor, MiniGameID.None);
			// Mini coins added this way also mark the mini games as cheated.
			Singleton<MiniGamesMgr>.Instance.IsCheat = true;
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("addpuzzlestar"))
		{
			Singleton<DailyPuzzleMgr>.Instance.CurrentMonthlyData().starCount += int.Parse(callCommand.InputValue);
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("quickpass"))
		{
			// This command and the next three only raise a cheat flag on LevelDataMgr.
			Singleton<LevelDataMgr>.Instance.CheatIsQuickPass = true;
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("quickhint"))
		{
			Singleton<LevelDataMgr>.Instance.CheatIsQuickHint = true;
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("quickstuck"))
		{
			Singleton<LevelDataMgr>.Instance.CheatIsQuickStuck = true;
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("checkgrid"))
		{
			Singleton<LevelDataMgr>.Instance.CheatIsCheckGrid = true;
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("deleteleveldata"))
		{
			Singleton<LevelDataMgr>.Instance.ResetLevelProgress();
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("deleteeventdata"))
		{
			Singleton<EventDataMgr>.Instance.ResetEventData();
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("deleteitemdata"))
		{
			Singleton<ItemDataMgr>.Instance.ResetData();
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("deleteallsavedata"))
		{
			this.ResetAllData();
			handled = true;
		}
		if (callCommand.Command.ToLower().Equals("coronadata"))
		{
			// All data is wiped first. Input "120,5" then gives topLevel 120 and hintCount 5. With
			// fewer than two numbers the data stays wiped, handled stays false, and the
			// unavailable dialog shows.
			this.ResetAllData();
			List<int> values = Utility.splitStringToIntList(callCommand.InputValue.ToString(), ",");
			if (values.Count >= 2)
			{
				OldVersionUsefullData oldVersionUsefullData = new OldVersionUsefullData
				{
					topLevel = values[0],
					hintCount = values[1]
				};
				Singleton<EventDataMgr>.Instance.ProcessInheritCoronaData(oldVersionUsefullData, ItemSourceType.FromBackDoor);
				handled = true;
			}
		}
		if (handled)
		{
			NativeAlertDialog.OpenAlertDialog("设置成功", "设置成功", "Ok", null);
			MessageEventMgr.Instance.SendNotification("msg_cheat_command_over", null, string.Empty);
			this.view.RunAnimationOnExit();
			return;
		}
		NativeAlertDialog.OpenAlertDialog("UnAvailable Command", "please try again", "Ok", null);
	}

	/// <summary>
	/// Used by both deleteallsavedata and coronadata, this resets level, item, event and extra-word
	/// data.
	/// </summary>
	private void ResetAllData()
	{
		Singleton<LevelDataMgr>.Instance.ResetLevelProgress();
		Singleton<ItemDataMgr>.Instance.ResetData();
		Singleton<EventDataMgr>.Instance.ResetEventData();
		Singleton<ExtraWordMgr>.Instance.ResetExtraData();
	}

	private BaseView view;
}
