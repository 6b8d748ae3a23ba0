/*
 * Shows one entry per mini game defined in DictMiniGameMgr, along with the player's mini-coin
 * balance, and lets the player pay the entry cost to start a game. Start reads the opening source
 * from the transmitted data, then fills the coin text and builds the items; each item calls back
 * into ClickEntrenceItem. A successful entry tells MiniGamesMgr to start the game, opens the
 * matching game dialog and then closes this one. The focus overrides switch the content
 * CanvasGroup's input on and off as other views cover this one.
 */
using ItemDataStructure;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameEntranceDialog : BaseView {
    public Text textMiniCoinCount;
    public CanvasGroup cgContent;

    public Transform miniGameItemContainer;
    public GameObject miniGameItemPrefab;
    /// <summary>
    /// Stays None unless the transmitted hashtable carries a "from" value; it is passed to
    /// EnterMiniGame so the game knows where it was opened from.
    /// </summary>
    public MiniGameOpenSrc curOpenSrc = MiniGameOpenSrc.None;

    // Use this for initialization
    void Start () {
        ButtonMsgMark.RegisterButtonEvent4View(this);
        UpdateByTranmitVO();
        InitMiniGameData();
    }

    private void InitMiniGameData()
    {
        // The balance is shown before the items are built, so it is visible even if item creation
        // fails partway.
        UpdateCoinText();
        foreach (DictMiniGame miniGame in DictMiniGameMgr.s_miniGameMap.Values)
        {
            GenerateMiniGameItem(miniGame);
        }
    }

    private void UpdateCoinText() {
        textMiniCoinCount.text = MiniGamesMgr.Instance.GetMiniCoinCount().ToString();
    }

    private void GenerateMiniGameItem(DictMiniGame miniGame)
    {
        GameObject go = Instantiate(miniGameItemPrefab);
        MiniGameEntranceItem item = go.GetComponent<MiniGameEntranceItem>();

        // SetParent without the worldPositionStays flag keeps the world transform, so scale and
        // local position are reset afterwards to put the item at unit scale on the container's
        // origin.
        go.transform.SetParent(miniGameItemContainer);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        item.Init(miniGame, ClickEntrenceItem);
    }

    void ClickEntrenceItem(MiniGameEntranceItem item)
    {
        if (item == null)
            return;
        int cost = item.miniGameInfo.entranceCost;
        // The balance may equal the cost: with 10 coins and a cost of 10 the game opens, while
        // with 9 coins the tip message is shown.
        if (MiniGamesMgr.Instance.GetMiniCoinCount() >= cost)
        {
            //进入minigame,并关闭弹出框
            int id = item.miniGameInfo.id;
            MiniGamesMgr.Instance.EnterMiniGame((MiniGameID)id, curOpenSrc);
            UpdateCoinText();
            // The dialog definition is found by name, so the MiniGameID member name must match a
            // dialog defined as "MiniGame<name>Dialog".
            string dialogName = "MiniGame" + ((MiniGameID)id).ToString() + "Dialog";
            Hashtable hash = new Hashtable();
            // MiniGameFindNewWord reads an int under this key to learn which game it is running.
            hash["id"] = item.miniGameInfo.id;
            GameViewMgr.Instance.PopupDialogByDef(dialogName, hash);
            // This dialog closes half a second later, which lets the game dialog open on top
            // first.
            GameUtils.WaitForSecondsDo(0.5f, RunAnimationOnExit);
        }else
        {
            ParticlesMngr.instance.ShowUrgentMsg(DictLocalizationMgr.GetText("minigame_tips_1"), true);
        }
    }

    void UpdateByTranmitVO()
    {
        // Each level is null-checked, so opening the dialog without transmitted data leaves
        // curOpenSrc unchanged.
        if (TranmitData != null && TranmitData.hashTable != null && TranmitData.hashTable["from"] != null)
        {
            curOpenSrc = (MiniGameOpenSrc)TranmitData.hashTable["from"];
        }
    }

    public override bool RemoveFocusBlock()
    {
        if (base.RemoveFocusBlock())
        {
            // Input comes back only when the base class reports the block is gone, and the return
            // value is IsFocused rather than that result.
            if (cgContent != null)
            {
                cgContent.interactable = true;
                cgContent.blocksRaycasts = true;
            }
        }
        return IsFocused;
    }

    public override void AddFocusBlock()
    {
        base.AddFocusBlock();
        if (cgContent != null)
        {
            cgContent.interactable = false;
            cgContent.blocksRaycasts = false;
        }
    }

    public void On_ButtonClose_Click(GameObject go)
    {
        RunAnimationOnExit();
    }

    public override void RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();
    }

    public override void RunAnimationOnExit()
    {
        base.RunAnimationOnExit();

        DialogAnim dialogAnim = GetComponent<DialogAnim>();
        dialogAnim.Exit();
    }

    public override void OnEnterAnimationOver()
    {
        base.OnEnterAnimationOver();

        UpdateByTranmitVO();
    }

    public override void OnExitAnimationOver()
    {
        base.OnExitAnimationOver();
        // The dialog is removed from GameViewMgr only here, after the exit animation has finished.
        GameViewMgr.Instance.RemoveDialog(this);
    }
}
