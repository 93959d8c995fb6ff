// Stand-in for NGUI's event plumbing (EventDelegate, UIEventListener): callback lists and the per-object listener a tap calls.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    /// <summary>Removed from its list after its first run by <see cref="Execute(List{EventDelegate})"/>.</summary>
    public bool oneShot;

    public EventDelegate(Callback call) { mCallback = call; }

    public bool isValid { get { return mCallback != null; } }

    public bool Execute()
    {
        if (mCallback == null)
        {
            return false;
        }
        mCallback();
        return true;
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
            if (del == null)
            {
                continue;
            }
            del.Execute();
            if (del.oneShot)
            {
                list.Remove(del);
            }
        }
    }

    /// <summary>Adds the delegate unless an equal one (same callback) is already there.</summary>
    public static void Add(List<EventDelegate> list, EventDelegate del, bool oneShot = false)
    {
        if (list == null || del == null || list.Contains(del))
        {
            return;
        }
        del.oneShot = oneShot || del.oneShot;
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
    {
        var del = new EventDelegate(callback);
        Add(list, del, oneShot);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        var del = new EventDelegate(callback);
        Set(list, del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.Remove(new EventDelegate(callback));
    }

    public override bool Equals(object obj)
    {
        return obj is EventDelegate other && Equals(other.mCallback, mCallback);
    }

    public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : 0; }
}

/// <summary>Gets NGUI's event messages (OnClick, OnPress, ...) on its object and calls the matching delegate.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    protected void OnClick() { onClick?.Invoke(gameObject); }
    protected void OnDoubleClick() { onDoubleClick?.Invoke(gameObject); }
    protected void OnPress(bool isPressed) { onPress?.Invoke(gameObject, isPressed); }
    protected void OnDrag(Vector2 delta) { onDrag?.Invoke(gameObject, delta); }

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
