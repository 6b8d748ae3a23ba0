/*
 * Seven event kinds, five pointer actions and two custom slots; OnClick is the default.
 */
using UnityEngine;

public enum EventActionType
{
	OnClick,
	OnDown,
	OnUp,
	OnEnter,
	OnExit,
	CustomEventA,
	CustomEventB
}
