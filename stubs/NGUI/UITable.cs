// Stand-in for NGUI's UITable (library not available here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its children out in a grid by the size of the widgets each holds: in child order, row by
/// row of <c>columns</c> cells (0: a single row), each cell padded by padding on every side,
/// rows going down (or up) from the table's origin.
/// </summary>
public class UITable : MonoBehaviour
{
    public enum Direction
    {
        Down,
        Up,
    }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;

    /// <summary>
    /// Places the children now.
    /// </summary>
    public void Reposition()
    {
        Transform table = transform;
        var children = new List<Transform>();
        for (int i = 0; i < table.childCount; i++)
        {
            Transform child = table.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        if (children.Count == 0)
        {
            return;
        }

        int cols = columns > 0 ? columns : children.Count;
        int rows = (children.Count + cols - 1) / cols;
        var mins = new Vector3[children.Count];
        var maxs = new Vector3[children.Count];
        var colWidth = new float[cols];
        var rowHeight = new float[rows];
        for (int i = 0; i < children.Count; i++)
        {
            // Bounds in table space, made relative to the child's own position.
            if (WidgetBounds.Calculate(table, children[i], out Vector3 min, out Vector3 max))
            {
                Vector3 at = children[i].localPosition;
                mins[i] = new Vector3(min.x - at.x, min.y - at.y, 0f);
                maxs[i] = new Vector3(max.x - at.x, max.y - at.y, 0f);
            }
            Vector3 size = maxs[i] - mins[i];
            int c = i % cols;
            int r = i / cols;
            colWidth[c] = Mathf.Max(colWidth[c], size.x);
            rowHeight[r] = Mathf.Max(rowHeight[r], size.y);
        }

        for (int i = 0; i < children.Count; i++)
        {
            int c = i % cols;
            int r = i / cols;
            float left = padding.x;
            for (int k = 0; k < c; k++)
            {
                left += colWidth[k] + padding.x * 2f;
            }
            float offset = padding.y;
            for (int k = 0; k < r; k++)
            {
                offset += rowHeight[k] + padding.y * 2f;
            }
            Vector3 pos = children[i].localPosition;
            pos.x = left - mins[i].x;
            pos.y = direction == Direction.Down ? -offset - maxs[i].y : offset - mins[i].y;
            children[i].localPosition = pos;
        }
    }
}
