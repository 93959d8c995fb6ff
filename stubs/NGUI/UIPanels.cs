// Stand-in for NGUI's panels, scrolling and input root (UIPanel, UIRoot, UICamera, UIScrollView, SpringPanel): positions and callbacks, no clipping or drawing.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
    public Vector2 clipOffset;
}

public class UIRoot : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
    /// <summary>Sends an NGUI event message (e.g. "OnClick", "OnPress" with a bool) to an active object, as a touch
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
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public delegate void OnDragNotification();

    private Vector3 mStartPosition;
    private Vector2 mStartClipOffset;

    public Movement movement = Movement.Horizontal;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    /// <summary>Called when a spring (SpringPanel) on this object has stopped.</summary>
    public OnDragNotification onStoppedMoving;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    protected virtual void Awake()
    {
        mStartPosition = transform.localPosition;
        mStartClipOffset = panel != null ? panel.clipOffset : Vector2.zero;
    }

    /// <summary>Moves the content back to where it was at Awake (there are no bounds to measure).</summary>
    public void ResetPosition()
    {
        DisableSpring();
        transform.localPosition = mStartPosition;
        if (panel != null)
        {
            panel.clipOffset = mStartClipOffset;
        }
    }

    /// <summary>Moves the content; the panel's clip offset follows the other way, as NGUI does.</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition = transform.localPosition + relative;
        if (panel != null)
        {
            panel.clipOffset = new Vector2(panel.clipOffset.x - relative.x, panel.clipOffset.y - relative.y);
        }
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
/// onFinished and the scroll view's onStoppedMoving.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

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
        if (onFinished != null)
        {
            current = this;
            onFinished();
            current = null;
        }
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
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
