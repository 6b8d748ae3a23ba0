/*
 * Shows one compensation reward: coin icon with "+N", a no-ads icon alone, or a top-level icon
 * with the level number.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompensationRewardItem : MonoBehaviour {
    public Image imageCoin;
    public Image imageNoads;
    public Image imageTopLevel;
    public Text textContent;
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Everything is hidden first, so a reused item keeps nothing from its last reward. An item
    /// type not listed here shows nothing.
    /// </summary>
    public void SetCompasationData(CommonRewardItemData itemData) {
        this.hideAll();
        switch (itemData.itemType) {
            case ItemType.coin:
                this.imageCoin.gameObject.SetActive(true);
                this.textContent.gameObject.SetActive(true);
                this.textContent.text = "+" + itemData.value.ToString();
                break;
            case ItemType.noads:
                this.imageNoads.gameObject.SetActive(true);
                break;
            case ItemType.topLevel:
                this.imageTopLevel.gameObject.SetActive(true);
                this.textContent.gameObject.SetActive(true);
                // The top level is shown without a plus sign because it is a level to unlock, not
                // an amount added.
                this.textContent.text = itemData.value.ToString();
                break;
        }
    }

    private void hideAll() {
        this.imageCoin.gameObject.SetActive(false);
        this.imageNoads.gameObject.SetActive(false);
        this.imageTopLevel.gameObject.SetActive(false);
        this.textContent.gameObject.SetActive(false);
    }
}
