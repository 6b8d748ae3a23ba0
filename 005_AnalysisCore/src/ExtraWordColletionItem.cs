using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SelbeRix.Utils;

/// <summary>
/// Holds no state or behaviour of its own.
/// </summary>
public class ExtraWordColletionItem : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
