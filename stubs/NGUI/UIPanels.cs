// Stand-in for NGUI's scrolling and input root (UIRoot, UICamera, UIScrollView, SpringPanel): positions and callbacks, no clipping or drawing.
using UnityEngine;

public class UIRoot : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
    /// <summary>Sends an NGUI event message (e.g. "OnClick") to an active object, as a touch
    /// would; an object whose collider is disabled (a disabled button) gets nothing.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy || NGUITools.ColliderEnabled(go) == false)
        {
            return;
        }
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    private Vector3 mStartPosition;

    /// <summary>Called when a spring (SpringPanel) on this object has stopped.</summary>
    public OnDragNotification onStoppedMoving;

    protected virtual void Awake()
    {
        mStartPosition = transform.localPosition;
    }

    /// <summary>Moves the content back to where it was at Awake (there are no bounds to measure).</summary>
    public void ResetPosition()
    {
        DisableSpring();
        transform.localPosition = mStartPosition;
    }

    /// <summary>Moves the content.</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition = transform.localPosition + relative;
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }
    }
}

/// <summary>Moves its object to <see cref="target"/> on its next Update (at once), then disables itself and calls
/// the scroll view's onStoppedMoving.</summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    protected virtual void Update()
    {
        Vector3 offset = target - transform.localPosition;
        UIScrollView scrollView = GetComponent<UIScrollView>();
        if (scrollView != null)
        {
            scrollView.MoveRelative(offset);
        }
        else
        {
            transform.localPosition = target;
        }
        enabled = false;
        if (scrollView != null && scrollView.onStoppedMoving != null)
        {
            scrollView.onStoppedMoving();
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
