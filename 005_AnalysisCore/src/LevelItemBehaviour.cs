/*
 * One level button on the level select screen. SetLevelData labels the button and picks the past,
 * current or future look by comparing its id with the top level id. A click passes the item itself
 * to onClick.
 */
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelItemBehaviour : MonoBehaviour, IPointerClickHandler
{
    public Text levelIdUI;           //  level1
    public DictLevel levelData;       //  具体的数据信息
    public System.Action<LevelItemBehaviour> onClick;

    public GameObject future = null;
    public GameObject past = null;
    public Image pastImg = null;
    public GameObject current = null;
    public GameObject lockImg = null;
    bool unlocked = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        if(onClick != null)
            onClick(this);
    }

    /// <summary>
    /// Sets the level data and appropriate label for the item.
    /// </summary>
    /// <param name="level">Level.</param>
    public void SetLevelData(DictLevel level)
    {
        levelData = level;


        if(levelData != null)
        {
            levelIdUI.text = levelData.id.ToString();
            // Exactly one of the three checks matches; with a top level of 12, level 5 is past, 12
            // is current and 20 is future.
            if(levelData.id > Singleton<LevelDataMgr>.Instance.TopLevelID)
            {
                SetLevelState(future);
            }
            if(levelData.id == Singleton<LevelDataMgr>.Instance.TopLevelID)
            {
                SetLevelState(current);
            }
            if(levelData.id < Singleton<LevelDataMgr>.Instance.TopLevelID)
            {
                SetLevelState(past);
            }
        }

    }

    public void SetLevelState(GameObject state)
    {
        // Only the child that equals state stays active; every other child is hidden.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform childTrans = this.transform.GetChild(i);

            if (childTrans.gameObject == state)
            {
                childTrans.gameObject.SetActive(true);

                if (state == current)
                {
                    // The select effect is shared, so reparenting moves it onto this item, and it
                    // is not switched on once the whole game has been passed.
                    LevelSelectScreen2.instance.selectLevelEffect.transform.SetParent(state.transform, false);
                    //当前关卡显示鹦鹉 当全清除游戏之后不显示鹦鹉
                    if(!Singleton<LevelDataMgr>.Instance.CheckPassWholeGame())
                    {
						LevelSelectScreen2.instance.selectLevelEffect.SetActive(true);
					}
				}
            }
            else
            {
                childTrans.gameObject.SetActive(false);
            }
        }

        if (state == past || state == current)
        {
            unlocked = true;
        }
        // lockImg is shown only on future levels and hidden for past and current ones.
        if (state == future)
        {
            lockImg.SetActive(true);
        }
        else
        {
            lockImg.SetActive(false);
        }

        // Enabled again after the loop in case the label is among the children the loop hid.
        levelIdUI.gameObject.SetActive(true);
    }
}
