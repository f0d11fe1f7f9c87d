/*
 * Keeps one UnityEvent per string event name. The first AddListener for a name creates and stores
 * the event, and later listeners for that name join it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EventManager : SingletonUnity<EventManager>
{
    Dictionary<string, UnityEvent> eventDic = new Dictionary<string, UnityEvent>();

    public void AddListener(string eventType, UnityAction call)
    {
        UnityEvent _event = null;
        if (eventDic.TryGetValue(eventType, out _event))
        {
            _event.AddListener(call);
        }
        else
        {
            _event = new UnityEvent();
            _event.AddListener(call);
            eventDic.Add(eventType, _event);
        }
    }

    private UnityEvent GetEvent(string eventType, UnityAction call)
    {
        UnityEvent _event = null;
        // A name with no stored event yields a new, empty event that is not added to the
        // dictionary.
        if(!eventDic.TryGetValue(eventType, out _event))
        {
            _event = new UnityEvent();
        }
        return _event;
    }
}
