using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Utils;
using SelbeRix.App;
/// <summary>
/// Generic dialog that shows the "title" and "content" values passed in through TranmitData.
/// </summary>
public class TitleAndContentDialog : BaseView {

    public Image imageBg;
    public Text textTitle;
    public Text textContent;

    void Start()
    {
        ButtonMsgMark.RegisterButtonEvent4View(this);
        initData();
        updateByTranmitVO();
    }

    void initData()
    {

    }

    void Update()
    {

    }

    //update by _tranmitVO
    void updateByTranmitVO()
    {
        // A missing key clears the text instead of leaving the prefab's default text.
        if (TranmitData.hashTable.ContainsKey("content"))
        {
            textContent.text = TranmitData.hashTable["content"].ToString();
        }
        else
        {
            textContent.text = string.Empty;
        }

        if (TranmitData.hashTable.ContainsKey("title"))
        {
            // The title Text is optional on some prefabs, so it is null-checked.
            if (textTitle != null)
            {
                textTitle.text = TranmitData.hashTable["title"].ToString();
            }
        }
        else
        {
            if (textTitle != null)
            {
                textTitle.text = string.Empty;
            }
        }
    }



    public void On_ButtonOk_Click(GameObject go)
    {
        RunAnimationOnExit();
    }

    public void On_Close_Click(GameObject go)
    {
        RunAnimationOnExit();
    }


    //call it when the screen appear or reappear
    public override void     RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();
        // This dialog does not wait for an enter animation; it completes the enter step at once,
        // which also refreshes the text.
        OnEnterAnimationOver();
    }

    //call it when the screen disappear
    public override void     RunAnimationOnExit()
    {
        base.RunAnimationOnExit();
        DialogAnim anim = base.GetComponent<DialogAnim>();
        anim.Exit();
    }


    //Call by double buffer class after the animation out playback is over
    public override void     OnEnterAnimationOver()
    {
        base.OnEnterAnimationOver();
        updateByTranmitVO();
    }

    //Call by double buffer class after the animation out playback is over
    public override void     OnExitAnimationOver()
    {
        base.OnExitAnimationOver();
        if (TranmitData.callBack != null)
            TranmitData.callBack(null);
        GameViewMgr.Instance.RemoveDialog(this);
    }
}
