/*
 * Routes Unity UI pointer and selection events on a GameObject to public delegate fields, so
 * callers attach handlers from code instead of configuring triggers. Get returns the object's
 * existing listener or adds one, which keeps it to one listener per object. Each override calls
 * its delegate with the owning GameObject and does nothing when no handler is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// Class that lets you add any kind of event to any UI element.
/// </summary>
public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void PointerEventDataDelegate(PointerEventData pointer);

    /// <summary>
    /// These are plain delegate fields: assigning with = replaces any earlier handler, while +=
    /// chains several.
    /// </summary>
    public VoidDelegate onClick;
    public VoidDelegate onPress;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onRelease;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;

    public PointerEventDataDelegate onReleaseWithData;

    static public EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick(gameObject);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (onPress != null) onPress(gameObject);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }

    /// <summary>
    /// Release fires both handlers in order: first the one that receives the GameObject, then the
    /// one that receives the raw pointer data.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
        if (onRelease != null) onRelease(gameObject);
        if (onReleaseWithData != null)
        {
            onReleaseWithData(eventData);
        }
    }

    public override void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null) onSelect(gameObject);
    }

    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (onUpdateSelect != null) onUpdateSelect(gameObject);
    }
}
