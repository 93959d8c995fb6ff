// Stand-in for NGUI's event plumbing (EventDelegate, UIEventListener): callback lists and the per-object listener a tap calls.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    /// <summary>Runs every delegate of the list (a copy of it, so callbacks may change the list).</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    /// <summary>Adds the delegate unless an equal one (same callback) is already there.</summary>
    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (list != null && del != null && !list.Contains(del))
        {
            list.Add(del);
        }
    }

    public override bool Equals(object obj)
    {
        return obj is EventDelegate other && Equals(other.mCallback, mCallback);
    }

    public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : 0; }
}

/// <summary>Gets NGUI's click message (OnClick) on its object and calls onClick.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    protected void OnClick() { onClick?.Invoke(gameObject); }

    /// <summary>The object's listener, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}
