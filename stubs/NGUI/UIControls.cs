// Stand-in for NGUI's controls (UIWidgetContainer, UIButtonColor, UIButton, UIToggle, UIProgressBar, UISlider, UITable, UIGrid, UIInput): values, states and their callbacks.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Disabled }

    /// <summary>False when the component or the object's collider is disabled; setting it switches the collider
    /// (or, without one, the component) and the state (Normal or Disabled).</summary>
    public virtual bool isEnabled
    {
        get
        {
            return enabled && NGUITools.ColliderEnabled(gameObject) != false;
        }
        set
        {
            if (!NGUITools.SetColliderEnabled(gameObject, value))
            {
                enabled = value;
            }
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public virtual void SetState(State state, bool instant) { }
}

public class UIButton : UIButtonColor
{
    private string mNormalSprite;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string disabledSprite;

    protected virtual void Awake()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null)
        {
            mNormalSprite = sprite.spriteName;
        }
    }

    public override void SetState(State state, bool instant)
    {
        UISprite sprite = GetComponent<UISprite>();
        string name = state == State.Disabled && !string.IsNullOrEmpty(disabledSprite) ? disabledSprite : mNormalSprite;
        if (sprite != null && !string.IsNullOrEmpty(name))
        {
            sprite.spriteName = name;
        }
    }

    /// <summary>NGUI's click message: runs onClick while the button is enabled.</summary>
    protected virtual void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

public class UIToggle : UIWidgetContainer
{
    /// <summary>The enabled toggles (groups are kept among these).</summary>
    public static List<UIToggle> list = new List<UIToggle>();

    private bool mValue;

    /// <summary>Toggles of the same non-zero group are exclusive: turning one on turns the others off.</summary>
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>Setting a different value runs onChange.</summary>
    public bool value { get { return mValue; } set { Set(value); } }

    protected virtual void OnEnable() { list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }

    /// <summary>NGUI's click message: flips the value (a grouped toggle only turns on).</summary>
    protected virtual void OnClick()
    {
        if (enabled)
        {
            value = group != 0 || !mValue;
        }
    }

    private void Set(bool state)
    {
        if (mValue == state)
        {
            return;
        }
        mValue = state;
        if (state && group != 0)
        {
            list.RemoveAll(t => t == null);
            foreach (UIToggle other in list.ToArray())
            {
                if (other != this && other.group == group)
                {
                    other.Set(false);
                }
            }
        }
        EventDelegate.Execute(onChange);
    }
}

public class UIProgressBar : UIWidgetContainer
{
    private float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>0..1 (clamped); a change runs onChange.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v)
            {
                return;
            }
            mValue = v;
            ForceUpdate();
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>Would redraw the bar; nothing is drawn here.</summary>
    public virtual void ForceUpdate() { }
}

public class UISlider : UIProgressBar { }

public class UITable : UIWidgetContainer
{
    /// <summary>Would lay out the children (layout is not done).</summary>
    public virtual void Reposition() { }
}

public class UIGrid : UIWidgetContainer
{
    /// <summary>Would lay out the children (layout is not done).</summary>
    public virtual void Reposition() { }
}

public class UIInput : MonoBehaviour
{
    private string mValue = "";
    private string mDefaultText;

    /// <summary>Shows the value, or the default text while the value is empty.</summary>
    public UILabel label;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>The text shown while empty (by default the label's text at Awake).</summary>
    public string defaultText { get { return mDefaultText ?? ""; } set { mDefaultText = value; UpdateLabel(); } }

    /// <summary>Setting a different value updates the label and runs onChange.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (mValue == v)
            {
                return;
            }
            mValue = v;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    protected virtual void Awake()
    {
        if (mDefaultText == null && label != null)
        {
            mDefaultText = label.text;
        }
    }

    private void UpdateLabel()
    {
        if (label != null)
        {
            label.text = mValue.Length == 0 ? defaultText : mValue;
        }
    }
}
