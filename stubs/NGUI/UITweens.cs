// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha): they run from their start to their end over their duration, then call onFinished.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tween plays while enabled (like NGUI's, an enabled tween in a prefab plays at once): its factor moves by
/// deltaTime / duration towards 1; at the end it disables itself and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    private float mFactor;

    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    protected virtual void Update()
    {
        mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
        bool finished = mFactor >= 1f;
        mFactor = Mathf.Clamp01(mFactor);
        OnUpdate(mFactor, finished);
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() { enabled = true; }

    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

/// <summary>Tweens the alpha of the object's widget.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get { UIRect rect = GetComponent<UIRect>(); return rect != null ? rect.alpha : 1f; }
        set { UIRect rect = GetComponent<UIRect>(); if (rect != null) rect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}
