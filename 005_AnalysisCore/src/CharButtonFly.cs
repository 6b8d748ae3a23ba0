/*
 * Fills a letter tile with its character, a background sprite picked by color index from
 * GameSprites, and a scale for the inner content.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharButtonFly : MonoBehaviour {
    public Image imageBg;
    public Transform contentLayer;
    public Text textChar;
    void Start() {
    }

    void Update() {

    }

    public void UpdateInfo(string charValue, int colorIndex, float innerScale) {
        this.imageBg.sprite = GameSprites.Instance.GetFirstLetterSprite(colorIndex).charBottom;
        this.textChar.text = charValue;
        this.contentLayer.localScale = innerScale * Vector3.one;
    }
}
