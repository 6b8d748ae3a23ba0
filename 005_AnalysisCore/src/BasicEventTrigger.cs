/*
 * Lets code attach any number of callbacks to pointer events on a UI object. Each Add overload
 * wraps the method and its fixed arguments in an EventActionWithParam, whose parameterless Method
 * is stored in delegates along with an event type. The pointer handler interfaces then call
 * Execute, which fires every stored callback of the matching type in the order it was added.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;

public class EventActionWithParam
{
	public Action Method;
	public EventActionWithParam(Action method)
	{
		Method = method;
	}
}

/// <summary>
/// Binds one argument captured at construction, so later changes to the caller's variable don't
/// reach the call; a reference-type argument is still the same object.
/// </summary>
public class EventActionWithParam<T>
{
	public Action Method;
	Action<T> OrgMethod;
	T para;
	public EventActionWithParam(Action<T> method, T para)
	{
		OrgMethod = method;
		this.para = para;
		Method = Adapt;
	}
	public void Adapt()
	{
		OrgMethod(para);
	}
}

public class EventActionWithParam<T,V>
{
	public Action Method;
	Action<T,V> OrgMethod;
	T Tpara;
	V Vpara;
	public EventActionWithParam(Action<T,V> method, T tpara, V vpara)
	{   
		OrgMethod = method;
		Tpara = tpara;
		Vpara = vpara;
		Method = Adapt;
	}
	public void Adapt()
	{
		OrgMethod(Tpara,Vpara);
	}
}

public class BasicEventTrigger : MonoBehaviour, IPointerClickHandler , IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    public class EventEntrance
    {
        public Action Callback;
        public EventActionType TypeID;

        public EventEntrance(Action method, EventActionType type)
        {
            Callback = method;
            TypeID = type;
        }
    }

	[HideInInspector]
	public List<EventEntrance> delegates = new List<EventEntrance>();

    public void OnPointerClick(PointerEventData eventData)
    {
        Execute(EventActionType.OnClick);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Execute(EventActionType.OnDown);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Execute(EventActionType.OnEnter);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Execute(EventActionType.OnExit);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Execute(EventActionType.OnUp);
    }

    private void Execute(EventActionType id)
    {
        // The count is read once, so an entry added by a callback runs from the next event on, not
        // in this pass.
        for (int i = 0, imax = delegates.Count; i < imax; ++i)
        {
            EventEntrance entrance = delegates[i];

            // Matching is by type only, so adding the same method twice for one type makes it run
            // twice per event.
            if (entrance.TypeID == id && entrance.Callback != null)
            {
                entrance.Callback();
            }
        }
    }

	/// <summary>
	/// Even a parameterless method is wrapped, so all three overloads store the same shape of
	/// entry.
	/// </summary>
	public void Add(Action method, EventActionType type)
	{
		EventActionWithParam eventActionParams = new EventActionWithParam(method);
		EventEntrance entrance = new EventEntrance(eventActionParams.Method, type);
		delegates.Add(entrance);
	}

	public void Add<T>(Action<T> method, T paraT, EventActionType type)
	{
		EventActionWithParam<T> eventActionParams = new EventActionWithParam<T>(method, paraT);
		EventEntrance entrance = new EventEntrance(eventActionParams.Method, type);
		delegates.Add(entrance);
	}

	public void Add<T, V>(Action<T, V> method, T paraT, V paraV, EventActionType type)
	{
		EventActionWithParam<T,V> eventActionParams = new EventActionWithParam<T,V>(method, paraT, paraV);
		EventEntrance entrance = new EventEntrance(eventActionParams.Method,type);
		delegates.Add(entrance);
	}
}
