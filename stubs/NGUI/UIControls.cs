// Stand-in for NGUI's controls (UIWidgetContainer, UIButtonColor, UIButton, UIToggle, UIProgressBar, UISlider, UITable, UIGrid, UIInput): values, states and their callbacks.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    private State mState = State.Normal;

    public State state { get { return mState; } set { SetState(value, false); } }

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

    public virtual void SetState(State state, bool instant) { mState = state; }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    private string mNormalSprite;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string disabledSprite;

    /// <summary>The sprite shown in the Normal state (by default the object's UISprite's name at Awake).</summary>
    public string normalSprite { get { return mNormalSprite; } set { mNormalSprite = value; SetState(state, true); } }

    protected virtual void Awake()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (mNormalSprite == null && sprite != null)
        {
            mNormalSprite = sprite.spriteName;
        }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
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
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}

public class UIToggle : UIWidgetContainer
{
    /// <summary>The enabled toggles (groups are kept among these).</summary>
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    private bool mValue;

    /// <summary>Toggles of the same non-zero group are exclusive: turning one on turns the others off.</summary>
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>Setting a different value runs onChange (with <see cref="current"/> set).</summary>
    public bool value { get { return mValue; } set { Set(value); } }

    public static UIToggle GetActiveToggle(int group)
    {
        return list.Find(t => t != null && t.group == group && t.mValue);
    }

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
        UIToggle previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    private float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>0..1 (clamped); a change runs onChange (with <see cref="current"/> set).</summary>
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
            UIProgressBar previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    /// <summary>Would redraw the bar; nothing is drawn here.</summary>
    public virtual void ForceUpdate() { }
}

public class UISlider : UIProgressBar { }

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();

    public bool repositionNow;
    public OnReposition onReposition;

    protected virtual void LateUpdate()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    /// <summary>Would lay out the children (layout is not done); calls onReposition.</summary>
    public virtual void Reposition()
    {
        repositionNow = false;
        onReposition?.Invoke();
    }
}

public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();

    public bool repositionNow;
    public OnReposition onReposition;

    protected virtual void LateUpdate()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    /// <summary>Would lay out the children (layout is not done); calls onReposition.</summary>
    public virtual void Reposition()
    {
        repositionNow = false;
        onReposition?.Invoke();
    }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    private string mValue = "";
    private string mDefaultText;

    /// <summary>Shows the value, or the default text while the value is empty.</summary>
    public UILabel label;
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    /// <summary>The text shown while empty (by default the label's text at Awake).</summary>
    public string defaultText { get { return mDefaultText ?? ""; } set { mDefaultText = value; UpdateLabel(); } }

    /// <summary>Setting a different value (cut to characterLimit) updates the label and runs onChange.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit)
            {
                v = v.Substring(0, characterLimit);
            }
            if (mValue == v)
            {
                return;
            }
            mValue = v;
            UpdateLabel();
            Run(onChange);
        }
    }

    protected virtual void Awake()
    {
        if (mDefaultText == null && label != null)
        {
            mDefaultText = label.text;
        }
    }

    /// <summary>Runs onSubmit (what the keyboard's Done key does).</summary>
    public void Submit() { Run(onSubmit); }

    private void Run(List<EventDelegate> list)
    {
        UIInput previous = current;
        current = this;
        EventDelegate.Execute(list);
        current = previous;
    }

    private void UpdateLabel()
    {
        if (label != null)
        {
            label.text = mValue.Length == 0 ? defaultText : mValue;
        }
    }
}
