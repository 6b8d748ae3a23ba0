using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that only shows one character in its text field.
/// </summary>
public class TempCharButton : MonoBehaviour {
   public Text textChar;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    public void SetCharValue(string charValue)
    {
        textChar.text = charValue;
    }
}
