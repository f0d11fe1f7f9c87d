// Stand-in for NGUI's SpringPanel (library not available here).
using UnityEngine;

/// <summary>
/// Springs a (scroll view) panel's localPosition to a target, frame by frame on unscaled time,
/// moving the panel's clipOffset the opposite way so the visible window stays put; disables
/// itself on arrival.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    /// <summary>
    /// Adds (or reuses) the spring on go and aims it at pos with the given strength.
    /// </summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel spring = go.GetComponent<SpringPanel>();
        if (spring == null)
        {
            spring = go.AddComponent<SpringPanel>();
        }
        spring.target = pos;
        spring.strength = strength;
        spring.enabled = true;
        return spring;
    }

    protected void Update()
    {
        float delta = Mathf.Min(Time.unscaledDeltaTime, 1f);
        Vector3 before = transform.localPosition;
        float k = 1f - Mathf.Exp(-strength * delta);
        Vector3 after = before + (target - before) * k;
        bool arrived = (after - target).sqrMagnitude < 0.01f;
        if (arrived)
        {
            after = target;
        }
        transform.localPosition = after;

        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 moved = after - before;
            Vector2 offset = panel.clipOffset;
            offset.x -= moved.x;
            offset.y -= moved.y;
            panel.clipOffset = offset;
        }
        if (arrived)
        {
            enabled = false;
        }
    }
}
