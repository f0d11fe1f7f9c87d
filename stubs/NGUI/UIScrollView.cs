// Stand-in for NGUI's UIScrollView (library not available here).
using System;
using UnityEngine;

/// <summary>
/// Scrolls the widgets under its panel: moving the panel's transform moves the content while the
/// panel's clipOffset moves the other way, so the visible window stays put on screen. The content
/// is the box around the active widgets below, in the panel's space; its top-left is the start.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;

    [NonSerialized]
    public OnDragNotification onDragStarted;

    [NonSerialized]
    public OnDragNotification onDragFinished;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    private bool CanMoveHorizontally
    {
        get { return movement != Movement.Vertical; }
    }

    private bool CanMoveVertically
    {
        get { return movement != Movement.Horizontal; }
    }

    /// <summary>
    /// Scrolls back to the start: the content's top-left corner at the window's top-left.
    /// </summary>
    public void ResetPosition()
    {
        UIPanel p = panel;
        if (p == null || !WidgetBounds.Calculate(transform, transform, out Vector3 min, out Vector3 max))
        {
            return;
        }
        Vector4 clip = p.finalClipRegion;
        float x = min.x + clip.z * 0.5f;
        float y = max.y - clip.w * 0.5f;
        MoveRelative(new Vector3(CanMoveHorizontally ? clip.x - x : 0f, CanMoveVertically ? clip.y - y : 0f, 0f));
    }

    /// <summary>
    /// Keeps the scroll within the content: a window inside content larger than it, content inside
    /// a window larger than it.
    /// </summary>
    public void UpdatePosition()
    {
        UIPanel p = panel;
        if (p == null || !WidgetBounds.Calculate(transform, transform, out Vector3 min, out Vector3 max))
        {
            return;
        }
        Vector4 clip = p.finalClipRegion;
        float dx = Constrain(min.x, max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f);
        float dy = Constrain(min.y, max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f);
        MoveRelative(new Vector3(CanMoveHorizontally ? dx : 0f, CanMoveVertically ? dy : 0f, 0f));
    }

    /// <summary>
    /// Moves the content by relative (panel space), the window staying where it is.
    /// </summary>
    public void MoveRelative(Vector3 relative)
    {
        if (relative.x == 0f && relative.y == 0f)
        {
            return;
        }
        transform.localPosition += new Vector3(relative.x, relative.y, 0f);
        UIPanel p = panel;
        if (p != null)
        {
            Vector2 offset = p.clipOffset;
            offset.x -= relative.x;
            offset.y -= relative.y;
            p.clipOffset = offset;
        }
    }

    /// <summary>
    /// A finger drag by delta pixels, as the UI input delivers one: onDragStarted, the move along
    /// the allowed axes, the scroll kept within the content, then onDragFinished.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        if (onDragStarted != null)
        {
            onDragStarted();
        }
        MoveRelative(new Vector3(CanMoveHorizontally ? delta.x : 0f, CanMoveVertically ? delta.y : 0f, 0f));
        UpdatePosition();
        if (onDragFinished != null)
        {
            onDragFinished();
        }
    }

    /// <summary>
    /// How far content spanning contentMin..contentMax must move along one axis to sit right
    /// against the window areaMin..areaMax.
    /// </summary>
    private static float Constrain(float contentMin, float contentMax, float areaMin, float areaMax)
    {
        float contentSize = contentMax - contentMin;
        float areaSize = areaMax - areaMin;
        if (contentSize > areaSize)
        {
            // Larger content must cover the window: widen the allowed area by the difference.
            float extra = contentSize - areaSize;
            areaMin -= extra;
            areaMax += extra;
        }
        float move = 0f;
        if (contentMin < areaMin)
        {
            move += areaMin - contentMin;
        }
        if (contentMax > areaMax)
        {
            move -= contentMax - areaMax;
        }
        return move;
    }
}
