using UnityEngine;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// Selectable option that forwards clicks to OnClick and swaps between a selected and a default
/// look.
/// </summary>
public class QuestionareOption : MonoBehaviour, IPointerClickHandler // required interface when using the OnPointerClick method.
{
	//Do this when the mouse is clicked over the selectable object this script is attached to.
	public Action<QuestionareOption> OnClick;
	public int id;

	public GameObject selectedObj;
	public GameObject defaultObj;

	public void OnPointerClick(PointerEventData eventData)
	{
		// OnClick must be assigned before the first click, or invoking it throws.
		OnClick (this);
	}

	public void OnSelected()
	{
		selectedObj.SetActive (true);
		defaultObj.SetActive (false);
	}

	public void OnDeSelected()
	{
		selectedObj.SetActive (false);
		defaultObj.SetActive (true);
	}



}
