// Stand-in for NGUI's UIRect (library not available here).
using UnityEngine;

/// <summary>
/// Base of widgets and panels: an alpha, and an optional anchor that keeps the rectangle a set
/// number of pixels inside (or outside) another object's rectangle. The anchor is applied when
/// SetAnchor is called and then on enable, on start or every frame, as updateAnchors says.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate
    {
        OnEnable,
        OnUpdate,
        OnStart,
    }

    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    private Transform mAnchorTarget;
    private int mAnchorLeft;
    private int mAnchorBottom;
    private int mAnchorRight;
    private int mAnchorTop;

    public abstract float alpha { get; set; }

    /// <summary>
    /// Anchors the four sides to the sides of go's rectangle (a widget's, a clipping panel's, or
    /// else the screen), moved by the given pixels (positive: right / up), and applies it now.
    /// </summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        mAnchorTarget = go != null ? go.transform : null;
        mAnchorLeft = left;
        mAnchorBottom = bottom;
        mAnchorRight = right;
        mAnchorTop = top;
        UpdateAnchors();
    }

    /// <summary>
    /// Puts the rectangle where its anchor says, if it has one.
    /// </summary>
    public void UpdateAnchors()
    {
        if (mAnchorTarget == null)
        {
            return;
        }
        Vector2 size = RectSize(mAnchorTarget);
        Vector3 center = RectCenter(mAnchorTarget);
        float left = -size.x * 0.5f + mAnchorLeft;
        float right = size.x * 0.5f + mAnchorRight;
        float bottom = -size.y * 0.5f + mAnchorBottom;
        float top = size.y * 0.5f + mAnchorTop;

        Vector3 world = mAnchorTarget.TransformPoint(new Vector3(center.x + (left + right) * 0.5f, center.y + (bottom + top) * 0.5f, 0f));
        float targetScale = mAnchorTarget.lossyScale.x;
        float ownScale = transform.lossyScale.x;
        float ratio = ownScale != 0f ? targetScale / ownScale : 1f;
        OnAnchor(world, (right - left) * ratio, (top - bottom) * ratio);
    }

    /// <summary>
    /// Applies an anchored rectangle centred at world position <paramref name="center"/>, of the
    /// given size in this object's own units. A rect without a size of its own only moves.
    /// </summary>
    protected virtual void OnAnchor(Vector3 center, float width, float height)
    {
        Vector3 position = transform.position;
        transform.position = new Vector3(center.x, center.y, position.z);
    }

    protected virtual void OnEnable()
    {
        if (updateAnchors == AnchorUpdate.OnEnable)
        {
            UpdateAnchors();
        }
    }

    protected virtual void Start()
    {
        if (updateAnchors == AnchorUpdate.OnStart)
        {
            UpdateAnchors();
        }
    }

    protected virtual void Update()
    {
        if (updateAnchors == AnchorUpdate.OnUpdate)
        {
            UpdateAnchors();
        }
    }

    /// <summary>
    /// Size of t's rectangle in t's local units: its widget, its panel's clip region, or the screen.
    /// </summary>
    internal static Vector2 RectSize(Transform t)
    {
        UIWidget widget = t.GetComponent<UIWidget>();
        if (widget != null)
        {
            return new Vector2(widget.width, widget.height);
        }
        UIPanel panel = t.GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector4 region = panel.finalClipRegion;
            return new Vector2(region.z, region.w);
        }
        return new Vector2(Screen.width, Screen.height);
    }

    /// <summary>
    /// Centre of t's rectangle in t's local space.
    /// </summary>
    internal static Vector3 RectCenter(Transform t)
    {
        if (t.GetComponent<UIWidget>() == null)
        {
            UIPanel panel = t.GetComponent<UIPanel>();
            if (panel != null)
            {
                Vector4 region = panel.finalClipRegion;
                return new Vector3(region.x, region.y, 0f);
            }
        }
        return Vector3.zero;
    }
}
