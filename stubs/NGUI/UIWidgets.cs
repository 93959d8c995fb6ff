// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UIBasicSprite, UISprite, UI2DSprite, UITexture): they hold their state; nothing is laid out or drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>Where one edge of the rectangle is anchored (only kept, not applied).</summary>
    public class AnchorPoint
    {
        public Transform target;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    private float mAlpha = 1f;

    public GameObject cachedGameObject { get { return gameObject; } }
    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    /// <summary>Public like NGUI's, so a change (e.g. a flip) can be applied at once.</summary>
    public void Update() { }
}

public class UIWidget : UIRect
{
    private int mWidth = 100;
    private int mHeight = 100;

    public int depth;

    public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
    public virtual Texture mainTexture { get { return null; } set { } }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}

public class UILabel : UIWidget
{
    private string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Vertically }

    public Flip flip = Flip.Nothing;

    /// <summary>Sizes the widget to its texture where it has one.</summary>
    public void MakePixelPerfect()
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

public class UI2DSprite : UIBasicSprite { }

public class UITexture : UIBasicSprite
{
    private Texture mTexture;

    public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}
