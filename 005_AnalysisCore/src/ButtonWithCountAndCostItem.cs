/*
 * Holds a button's optional count, cost and discount parts. It can show or hide each part and
 * write numbers, a discount label and an hh:mm:ss countdown into them.
 */
using System;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ButtonWithCountAndCostItem : MonoBehaviour {
    public Transform countLayer;
    public Text textCount;

    public Transform costLayer;
    public Text textCost;

    public Transform discountLayer;
    public Text textTimeCountDown;
    public Text textDiscount;

    void Start() {
    }

    void Update() {

    }

    public void ShowCountLayer(bool isShow) {
        if (countLayer != null) {
            countLayer.gameObject.SetActive(isShow);
        }
    }

    public void ShowCostLayer(bool isShow) {
        if (costLayer != null) {
            costLayer.gameObject.SetActive(isShow);
        }
    }

    public void ShowDiscountLayer(bool isShow) {
        if (discountLayer != null) {
            discountLayer.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// A count of zero or less hides the count layer. A positive count never shows it again, so
    /// callers must call ShowCountLayer(true) themselves.
    /// </summary>
    public void SetItemCount(int count) {
        if (textCount != null) {
            textCount.text = count.ToString();
        }
        if(count <= 0) {
            ShowCountLayer(false);
        }
    }

    public void SetCostCount(int count) {
        if (textCost != null) {
            textCost.text = count.ToString();
        }
        if (count <= 0) {
            ShowCostLayer(false);
        }
    }

    public void SetDiscount(int discountPercentage) {
        // Shows the gap between GameConst.PercentageFull and the given value. With a
        // PercentageFull of 100, an input of 80 reads "-20%".
        textDiscount.text = "-" + (GameConst.PercentageFull - discountPercentage).ToString() + "%";
    }

    public void CountDownClick(TimeSpan timeSpan) {
        // The hh field holds only the hours part, 0 to 23, so any whole days in the span are not
        // shown.
        textTimeCountDown.text = timeSpan.ToString(@"hh\:mm\:ss");
    }
}
