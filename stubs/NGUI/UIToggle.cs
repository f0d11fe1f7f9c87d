// Stand-in for NGUI's UIToggle (library not available here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An on/off switch. Before it starts, setting value only records the starting state; at Start
/// it takes that state and runs onChange once. After that, each change of value runs onChange with
/// UIToggle.current set to this toggle (a change made from inside another toggle's onChange does
/// not notify again). Toggles sharing a non-zero group act as radio buttons.
/// </summary>
public class UIToggle : MonoBehaviour
{
    /// <summary>
    /// The toggle whose onChange is running.
    /// </summary>
    public static UIToggle current;

    private static readonly List<UIToggle> sLive = new List<UIToggle>();

    public int group = 0;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mIsActive = true;
    private bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
            }
            else if (group == 0 || value || optionCanBeNone)
            {
                Set(value, true);
            }
        }
    }

    protected void OnEnable()
    {
        if (!sLive.Contains(this))
        {
            sLive.Add(this);
        }
    }

    protected void OnDisable()
    {
        sLive.Remove(this);
    }

    protected void Start()
    {
        if (mStarted)
        {
            return;
        }
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive, true);
    }

    /// <summary>
    /// A tap flips the toggle (a grouped one only turns on, unless optionCanBeNone).
    /// </summary>
    public void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }

    /// <summary>
    /// Sets the state; when it changes and notify, runs onChange with current set.
    /// </summary>
    public void Set(bool state, bool notify = true)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            return;
        }
        if (mIsActive == state)
        {
            return;
        }
        if (group != 0 && state)
        {
            foreach (UIToggle other in sLive.ToArray())
            {
                if (other != this && other != null && other.group == group)
                {
                    other.Set(false, true);
                }
            }
        }
        mIsActive = state;
        if (notify && current == null)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = null;
            }
        }
    }
}
