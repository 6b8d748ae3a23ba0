/*
 * Base for views that carry a TransmitVO and gate input with a focus-block counter: starting an
 * enter or exit animation adds a block, and that animation's completion callback removes one.
 */
using UnityEngine;

public abstract class BaseView : MonoBehaviour {
	public TransmitVO TranmitData 
	{
		get {return _transmitVO;}
		set {_transmitVO = value;}
	}
	
	public int FocusBlolkCount 
	{
		get {return _focusBlockCount;}
	}

	public bool IsFocused 
	{
		get {return _focusBlockCount <= 0;}
	}

	public virtual bool RemoveFocusBlock()
	{
		// The count is not clamped: after two adds and three removes it is -1, and one later add
		// still leaves the view focused.
		_focusBlockCount--;
		if(IsFocused)
		{
			return true;
		}
		return false;
	}

	public virtual void AddFocusBlock()
	{
		_focusBlockCount++;
	}
	
	public virtual bool IsResponseToBackKey()
	{
		return true;
	}
	
	public virtual void RunAnimationOnEnter()
	{
		AddFocusBlock();
	}

	public virtual void RunAnimationOnExit()
	{
		AddFocusBlock();
	}
	
	public virtual void OnEnterAnimationOver()
	{
		RemoveFocusBlock();
	}

	public virtual void OnExitAnimationOver()
	{
		RemoveFocusBlock();
	}


	private TransmitVO _transmitVO;
	private int _focusBlockCount;
}
