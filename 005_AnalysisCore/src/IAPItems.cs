/*
 * Holds the UI references for one in-app purchase entry and its product data, with no logic of its
 * own.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SelbeRix.IAP;

public class IAPItems : MonoBehaviour
{
    public IAPInfoResource data;
    public Image currency;
    public Text currentcyNum;
    public Image mainGoodsIcon;
    public Text mainGoodsNum;
    public List<Image> subGoodsIcon;
    public List<Text> subGoodsNum;

    public Image backGround;
    public Image tagImg;
    public Text tagText;
}
