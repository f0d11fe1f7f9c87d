// Stand-in for NGUI's UIWidget (library not available here).
using UnityEngine;

/// <summary>
/// A rectangle of width x height pixels centred on its transform, with a tint color (whose alpha
/// is the widget's alpha) and a draw depth.
/// </summary>
public class UIWidget : UIRect
{
    [SerializeField]
    protected Color mColor = Color.white;

    [SerializeField]
    protected int mWidth = 100;

    [SerializeField]
    protected int mHeight = 100;

    [SerializeField]
    protected int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    /// <summary>
    /// Width in pixels, at least 2.
    /// </summary>
    public int width
    {
        get { return mWidth; }
        set { mWidth = value < 2 ? 2 : value; }
    }

    /// <summary>
    /// Height in pixels, at least 2.
    /// </summary>
    public int height
    {
        get { return mHeight; }
        set { mHeight = value < 2 ? 2 : value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    protected override void OnAnchor(Vector3 center, float width, float height)
    {
        base.OnAnchor(center, width, height);
        this.width = Mathf.RoundToInt(width);
        this.height = Mathf.RoundToInt(height);
    }
}
