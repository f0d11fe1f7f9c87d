// Stand-in for NGUI's TweenAlpha (library not available here).
using UnityEngine;

/// <summary>
/// Tweens the alpha of the widget or panel on the same object (or, without one, its own value).
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private bool mCached;
    private UIRect mRect;
    private float mAlpha = 1f;

    public float value
    {
        get
        {
            Cache();
            return mRect != null ? mRect.alpha : mAlpha;
        }
        set
        {
            Cache();
            if (mRect != null)
            {
                mRect.alpha = value;
            }
            else
            {
                mAlpha = value;
            }
        }
    }

    private void Cache()
    {
        if (!mCached)
        {
            mCached = true;
            mRect = GetComponent<UIRect>();
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}
