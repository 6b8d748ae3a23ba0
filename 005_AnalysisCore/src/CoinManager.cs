/*
 * Coin counter in the UI that shows ItemDataMgr's coin count. Each enabled instance joins a shared
 * static list and registers for coin messages, and Current prunes that list and answers the most
 * recently added instance still active. One message sets the text outright; the other moves it one
 * step toward the real count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinManager : MonoBehaviour, IMessageObserver
{
	/// <summary>
	/// Walks from the end, so the instance enabled last wins; null when nothing is left after
	/// pruning.
	/// </summary>
	public static CoinManager Current
	{
		get
		{
			CoinManager.UpdateList();
			if (CoinManager.mgrs == null)
			{
				return null;
			}
			for (int i = CoinManager.mgrs.Count - 1; i >= 0; i--)
			{
				if (CoinManager.mgrs[i] != null)
				{
					return CoinManager.mgrs[i];
				}
			}
			return null;
		}
	}

	private void Start()
	{
		if (this.coinText == null)
		{
			this.coinText = base.GetComponentInChildren<Text>();
		}
		if (this.coinText != null)
		{
			this.coinText.text = Singleton<ItemDataMgr>.Instance.Coin.ToString();
		}
		this.parent = base.transform.parent;
		this.button = base.GetComponent<Button>();
	}

	private void OnDestroy()
	{
		MessageEventMgr.Instance.RemoveObserver(this);
	}

	private void OnEnable()
	{
		MessageEventMgr.Instance.RegisterObserver(this);
		if (CoinManager.mgrs == null)
		{
			CoinManager.mgrs = new List<CoinManager>();
		}
		// The Contains check keeps a re-enabled instance from being listed twice. Disabling never
		// removes it; UpdateList drops it later by activeSelf.
		if (!CoinManager.mgrs.Contains(this))
		{
			CoinManager.mgrs.Add(this);
		}
	}

	private static void UpdateList()
	{
		if (CoinManager.mgrs == null)
		{
			return;
		}
		for (int i = 0; i < CoinManager.mgrs.Count; i++)
		{
			if (CoinManager.mgrs[i] == null || !CoinManager.mgrs[i].gameObject.activeSelf)
			{
				CoinManager.mgrs.RemoveAt(i);
				// Stepping back after RemoveAt re-checks the element that shifted into slot i.
				i--;
			}
		}
	}

	[ContextMenu("current")]
	public void Show()
	{
	}

	public void handleNotification(MessageEvent notification)
	{
		string name = notification.Name;
		if (name != null)
		{
			if (!(name == "msg_goldcoin_count_changed"))
			{
				if (!(name == "msg_update_coin_text"))
				{
					return;
				}
				// Body is the number of steps left, and the gap is split evenly: shown 100, real
				// 160 and 3 steps gives +20, so 120 shows. Integer division leaves the remainder
				// for the last step, where 1 step closes the gap.
				int shownCoin = int.Parse(this.coinText.text);
				int coinDiff = Singleton<ItemDataMgr>.Instance.Coin - shownCoin;
				int stepsLeft = (int)notification.Body;
				// A step count of 0 or less counts as 1, which avoids dividing by zero and jumps
				// straight to the real count.
				stepsLeft = ((stepsLeft <= 0) ? 1 : stepsLeft);
				int coinStep = coinDiff / stepsLeft;
				int newShownCoin = int.Parse(this.coinText.text) + coinStep;
				// A result below zero shows as 0.
				this.coinText.text = ((newShownCoin > 0) ? newShownCoin : 0).ToString();
			}
			else
			{
				this.coinText.text = Singleton<ItemDataMgr>.Instance.Coin.ToString();
			}
		}
	}

	public IList<string> ListNotificationInterests()
	{
		return new List<string>
		{
			"msg_goldcoin_count_changed",
			"msg_update_coin_text"
		};
	}

	public void OnDisable()
	{
		MessageEventMgr.Instance.RemoveObserver(this);
	}

	public Text coinText;

	public Transform coinIcon;

	public Button button;

	public Transform parent;

	private static List<CoinManager> mgrs;
}
