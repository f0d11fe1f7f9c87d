// Stand-in for NGUI's widget bounds maths (library not available here).
using UnityEngine;

/// <summary>
/// The box around the active widgets under a root, in another transform's local space.
/// </summary>
internal static class WidgetBounds
{
    /// <summary>
    /// False when there is no active widget under root.
    /// </summary>
    public static bool Calculate(Transform relativeTo, Transform root, out Vector3 min, out Vector3 max)
    {
        min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        bool any = false;
        foreach (UIWidget widget in root.GetComponentsInChildren<UIWidget>())
        {
            if (!widget.enabled)
            {
                continue;
            }
            Transform t = widget.transform;
            float hw = widget.width * 0.5f;
            float hh = widget.height * 0.5f;
            Encapsulate(relativeTo.InverseTransformPoint(t.TransformPoint(new Vector3(-hw, -hh, 0f))), ref min, ref max);
            Encapsulate(relativeTo.InverseTransformPoint(t.TransformPoint(new Vector3(hw, hh, 0f))), ref min, ref max);
            Encapsulate(relativeTo.InverseTransformPoint(t.TransformPoint(new Vector3(-hw, hh, 0f))), ref min, ref max);
            Encapsulate(relativeTo.InverseTransformPoint(t.TransformPoint(new Vector3(hw, -hh, 0f))), ref min, ref max);
            any = true;
        }
        if (!any)
        {
            min = Vector3.zero;
            max = Vector3.zero;
        }
        return any;
    }

    private static void Encapsulate(Vector3 p, ref Vector3 min, ref Vector3 max)
    {
        min = Vector3.Min(min, p);
        max = Vector3.Max(max, p);
    }
}
