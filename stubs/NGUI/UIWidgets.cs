// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UIBasicSprite, UISprite, UI2DSprite, UITexture): they hold their state; nothing is laid out or drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>Where one edge of the rectangle is anchored (only kept, not applied).</summary>
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    private float mAlpha = 1f;

    public GameObject cachedGameObject { get { return gameObject; } }
    public Transform cachedTransform { get { return transform; } }
    public virtual float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public bool isAnchored { get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; } }

    /// <summary>Public like NGUI's, so a change (e.g. a flip) can be applied at once.</summary>
    public void Update() { OnUpdate(); }

    protected virtual void OnUpdate() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    private int mWidth = 100;
    private int mHeight = 100;
    private Color mColor = Color.white;

    public int depth;
    public Pivot pivot = Pivot.Center;

    public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = Mathf.Clamp01(value); } }
    public virtual Texture mainTexture { get { return null; } set { } }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>Sizes the widget to its texture where it has one.</summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    private string mText = "";

    public int fontSize = 16;
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    private float mFillAmount = 1f;

    public Flip flip = Flip.Nothing;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    public override void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex != null)
        {
            SetDimensions(tex.width, tex.height);
        }
    }
}

/// <summary>An atlas sprite; only its name is kept (there are no atlases).</summary>
public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D { get; set; }

    public override Texture mainTexture { get { return sprite2D != null ? sprite2D.texture : null; } set { } }
}

public class UITexture : UIBasicSprite
{
    private Texture mTexture;

    public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}
