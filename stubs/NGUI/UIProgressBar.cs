// Stand-in for NGUI's UIProgressBar (library not available here).
using UnityEngine;

/// <summary>
/// A bar filled to value, kept within 0..1.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    [SerializeField]
    protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
