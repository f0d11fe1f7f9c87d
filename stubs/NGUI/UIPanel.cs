// Stand-in for NGUI's UIPanel (library not available here).
using UnityEngine;

/// <summary>
/// A group of widgets with its own alpha and, when baseClipRegion has a size, a clip window
/// (centre x, y and size z, w in the panel's local space) shifted by clipOffset.
/// </summary>
public class UIPanel : UIRect
{
    [SerializeField]
    protected float mAlpha = 1f;

    [SerializeField]
    protected Vector4 mClipRange = Vector4.zero;

    [SerializeField]
    protected Vector2 mClipOffset = Vector2.zero;

    /// <summary>
    /// The panel's alpha, 0..1.
    /// </summary>
    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    /// <summary>
    /// The visible window: the clip region moved by clipOffset, or the whole screen around the
    /// panel when the region has no size.
    /// </summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipRange.z <= 0f || mClipRange.w <= 0f)
            {
                return new Vector4(mClipOffset.x, mClipOffset.y, Screen.width, Screen.height);
            }
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }
}
