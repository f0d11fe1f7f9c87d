// Stand-in for NGUI's UITweener (library not available here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the component tweens: moves a value from its "from" to its "to" over duration seconds
/// (after delay), on the frame loop, by unscaled time unless ignoreTimeScale is false. A Once
/// tween samples its end, disables itself and runs onFinished (with UITweener.current set); Loop
/// starts over, PingPong goes back and forth. Play(false) / PlayReverse run it backwards.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    /// <summary>
    /// The tween whose onFinished is running.
    /// </summary>
    public static UITweener current;

    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool mStarted;
    private float mStartTime;
    private float mDuration;
    private float mAmountPerDelta = 1000f;
    private float mFactor;
    private int mLastFrame = -1;

    /// <summary>
    /// Progress per second, signed by the play direction.
    /// </summary>
    public float amountPerDelta
    {
        get
        {
            if (duration == 0f)
            {
                return 1000f;
            }
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    /// <summary>
    /// Progress 0..1 (0 = from, 1 = to).
    /// </summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    protected virtual void Start()
    {
        DoUpdate();
    }

    protected virtual void Update()
    {
        DoUpdate();
    }

    protected virtual void OnDisable()
    {
        mStarted = false;
    }

    private void DoUpdate()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;

        // Start, Update and Play may all land in one frame: the frame's time counts once.
        if (mLastFrame == Time.frameCount)
        {
            delta = 0f;
        }
        mLastFrame = Time.frameCount;

        if (!mStarted)
        {
            delta = 0f;
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime)
        {
            return;
        }

        mFactor += duration == 0f ? 1f : amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current != this)
            {
                UITweener before = current;
                current = this;
                try
                {
                    List<EventDelegate> fired = onFinished;
                    onFinished = new List<EventDelegate>();
                    EventDelegate.Execute(fired);
                    foreach (EventDelegate added in onFinished)
                    {
                        if (!fired.Contains(added))
                        {
                            fired.Add(added);
                        }
                    }
                    onFinished = fired;
                }
                finally
                {
                    current = before;
                }
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>
    /// Applies the value at progress factor (clamped to 0..1).
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    /// <summary>
    /// Enables the tween and plays it forward (towards "to") or backward (towards "from") from
    /// where it is.
    /// </summary>
    public void Play(bool forward = true)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward)
        {
            mAmountPerDelta = -mAmountPerDelta;
        }
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        DoUpdate();
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// Back to the start of the current direction ("from" forward, "to" reversed), sampled now;
    /// the delay counts again.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
