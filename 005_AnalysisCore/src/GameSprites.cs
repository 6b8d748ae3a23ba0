/*
 * Holds the theme and letter-button sprites that other scripts reach through the static Instance,
 * which is set in Awake and cleared in OnDestroy. Start deactivates the holder object, and
 * Instance stays usable because deactivation does not destroy the object.
 */
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Utils;
[System.Serializable]
public class ColorThemeSprite
{
	public Image charButtonHint;
	public Image btnCircleBg;
	public Color colorValue;
}

[System.Serializable]
public class FirstLetterSprite
{
	public Sprite charBottom;
	//	color in value
	public Color colorValue;
}

public class GameSprites : MonoBehaviour
{

	public const int CharButtonSpriteCount = 3;
	public ColorThemeSprite[] colorThemeArray;
	public FirstLetterSprite[] wordFirstLetterBgArray;
	public Sprite charBottomNormal;

	private static GameSprites s_instance = null;

	public static GameSprites Instance
	{
		get
		{
			return s_instance;
		}
	}

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		s_instance = null;
	}

	// Use this for initialization
	void Start()
	{
		gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
	}

	public Sprite GetBtnCircleBg(ColorThemeType type)
	{
		// Theme values map to the array slot one lower, so type 1 reads colorThemeArray[0].
		int colorIndex = ((int) type) - 1;
		return colorThemeArray[colorIndex].btnCircleBg.sprite;
	}

	public Sprite GetCharButtonHint(ColorThemeType type)
	{
		int colorIndex = ((int) type) - 1;
		
		return colorThemeArray[colorIndex].charButtonHint.sprite;
	}

	public Color GetColorThemeColor(ColorThemeType type)
	{
		// Values of 0 or below are logged and return the first theme's colour.
		if ((int) type > 0)
		{
			int colorIndex = ((int) type) - 1;
			return colorThemeArray[colorIndex].colorValue;
		}
		else
		{
			Debugger.LogDError("type is not right: " + type.ToString());
			return colorThemeArray[0].colorValue;
		}
	}

	public FirstLetterSprite GetFirstLetterSprite(int colorIndex)
	{
		// Indexes past the end are logged and fall back to slot 0.
		if (colorIndex < wordFirstLetterBgArray.Length)
		{
			return wordFirstLetterBgArray[colorIndex];
		}
		else
		{
			Debugger.LogDError("Error in GetLetterSprite : " + colorIndex);
			return wordFirstLetterBgArray[0];
		}
	}

	public Sprite GetRandomCharBottomSprite()
	{
		// The integer form of Random.Range excludes its upper bound, so this picks slot 0, 1 or 2.
		int colorIndex = Random.Range(0, CharButtonSpriteCount);
		return wordFirstLetterBgArray[colorIndex].charBottom;
	}
}
