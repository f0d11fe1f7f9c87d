// Stand-in for NGUI's TweenRotation (library not available here).
using UnityEngine;

/// <summary>
/// Tweens the object's localRotation through the Euler angles between from and to (degrees).
/// </summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}
