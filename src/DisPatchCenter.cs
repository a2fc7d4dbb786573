/*
 * Routes events by uint key. Each key maps to one multicast delegate: AddEventListener grows it,
 * and RemoveEventListener shrinks it and drops the key once nothing is left, so HasEventListener
 * means a live listener exists. The PostDispatchEvent overloads wrap an optional sender and data
 * in a Notification and invoke that delegate synchronously. Callers share one dictionary through
 * GetInstance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Payload handed to listeners; sender stays null unless the three-argument post is used.
/// </summary>
public class Notification
{
    public GameObject sender;
    public object data;
    public Notification()
    {
    }
    public Notification(object data)
    {
        sender = null;
        this.data = data;
    }
    public Notification(GameObject sender, object data)
    {
        this.sender = sender;
        this.data = data;
    }
}

public delegate void NotificationDelegate(Notification notific);

public class NotificationCenter
{
    private static NotificationCenter _NotificationCenter = null;
    private static readonly object locker = new object();

    private Dictionary<uint, NotificationDelegate> _EventListeners = new Dictionary<uint, NotificationDelegate>();

    public NotificationCenter() { }

    public static NotificationCenter GetInstance()
    {
        if (_NotificationCenter == null)
        {
            lock (locker)
            {
                _NotificationCenter = new NotificationCenter();
            }
        }
        return _NotificationCenter;
    }

    //Add EventListener
    public void AddEventListener(uint eventKey, NotificationDelegate listener)
    {
        // A new key starts as a null entry, and += on null yields just the listener, so the first
        // add works. Adding the same delegate twice makes it run twice per post.
        if (!HasEventListener(eventKey))
        {
            NotificationDelegate listenerTmp = null;
            _EventListeners[eventKey] = listenerTmp;
        }
        _EventListeners[eventKey] += listener;
    }

    //Remove EventListener
    public void RemoveEventListener(uint eventKey, NotificationDelegate listener)
    {
        if (!HasEventListener(eventKey)) return;

        // -= removes the last matching occurrence; a delegate that was never added leaves the
        // entry as it was.
        _EventListeners[eventKey] -= listener;
        if (_EventListeners[eventKey] == null)
        {
            RemoveEventListener(eventKey);
        }
    }

    //Remove All Listener
    public void RemoveEventListener(uint eventKey)
    {
        _EventListeners.Remove(eventKey);
    }

    //Post Event 
    public void PostDispatchEvent(uint eventKey, Notification notific)
    {
        if (!HasEventListener(eventKey))
        {
            return;
        }
        // Listeners run in the order they were added, and an exception from one skips the rest and
        // reaches the caller. Delegates are immutable, so adding or removing during a dispatch
        // only affects later posts.
        _EventListeners[eventKey](notific);
    }
    public void PostDispatchEvent(uint eventKey)
    {
        if (!HasEventListener(eventKey))
        {
            return;
        }
        _EventListeners[eventKey](new Notification());
    }
    public void PostDispatchEvent(uint eventKey, object data)
    {
        if (!HasEventListener(eventKey))
        {
            return;
        }
        _EventListeners[eventKey](new Notification(data));
    }
    public void PostDispatchEvent(uint eventKey, GameObject sender, object data)
    {
        if (!HasEventListener(eventKey))
        {
            return;
        }
        _EventListeners[eventKey](new Notification(sender, data));
    }

    //Has EventListener？
    public bool HasEventListener(uint eventKey)
    {
        return _EventListeners.ContainsKey(eventKey);
    }
}
