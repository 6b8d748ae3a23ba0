/*
 * Shows a localized tip that names one extra word, then closes together with the dialog it was
 * opened over. The caller sets StrExaWord and ExtraWordDialog. The text is filled at Start and
 * again when the enter step finishes. Both buttons start the DialogAnim exit, and when that exit
 * reports back, the dialog removes itself and then ExtraWordDialog.
 */
using UnityEngine;
using UnityEngine.UI;
using HiWordViewHexaSDK;
using SelbeRix.Utils;

public class ExtraWordCollectionTeachDialog : BaseView
{
    public Image imageBg;
    public Text textContent;
    private BaseView _extraWordDialog;
    private string _strExtraWord;

    public BaseView ExtraWordDialog
    {
        set
        {
            _extraWordDialog = value;
        }

        get
        {
            return _extraWordDialog;
        }
    }

    public string StrExaWord
    {
        set
        {
            _strExtraWord = value;
        }
    }

    // Use this for initialization
    void Start ()
    {
        ButtonMsgMark.RegisterButtonEvent4View(this);
        initData();
        updateByTranmitVO();
    }

    private void initData()
    {
    }

	// Update is called once per frame
	void Update ()
    {

	}

    /// <summary>
    /// 根据传输数据更新界面
    /// </summary>
    private void updateByTranmitVO()
    {
        string strContent = DictLocalizationMgr.GetText("teach_extra_word_tip");
        // The word fills the first format slot of the localized text; if StrExaWord was never set,
        // string.Format puts an empty string there.
        strContent = string.Format(strContent, _strExtraWord);
        textContent.text = strContent;
    }

    public void On_ButtonOk_Click(GameObject go)
    {
        RunAnimationOnExit();
    }

    public void On_Close_Click(GameObject go)
    {
        RunAnimationOnExit();
    }

    public override void RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();

        // No enter animation runs here, so the content refresh in OnEnterAnimationOver happens
        // straight away.
        OnEnterAnimationOver();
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

        updateByTranmitVO();
    }

    public override void OnExitAnimationOver()
    {
        base.OnExitAnimationOver();

        GameViewMgr.Instance.RemoveDialog(this);

        // The dialog underneath is removed as well, so the two close together.
        GameViewMgr.Instance.RemoveDialog(_extraWordDialog);
    }
}
