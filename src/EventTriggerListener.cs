/*
 * Lets code attach a click callback to any object with a pointer-click handler. It passes the
 * clicked object to the callback and does nothing when no callback is set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 给任意物体加点击回调
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void VoidDelegate(GameObject go);
    [NonSerialized] public VoidDelegate onClick;

    public static EventTriggerListener Get(GameObject go)
    {
        // Get reuses an existing listener, so assigning onClick replaces the previous callback.
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
            listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
            onClick(gameObject);
    }
}
