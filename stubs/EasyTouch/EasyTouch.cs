// Stand-in for the touch plugin's EasyTouch dispatcher (library not available here).
using System;
using UnityEngine;

/// <summary>
/// One finger, fed by the host: HostTouchStart puts it down, HostTouchMove drags it, HostTouchEnd
/// lifts it. On_TouchStart and On_TouchUp fire once; On_TouchDown fires on every frame the finger
/// stays down (after Update, from EngineHost.AfterUpdate) and on every move.
/// </summary>
public class EasyTouch : MonoBehaviour
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;

    private static bool sIsDown;
    private static Vector2 sPosition;

    static EasyTouch()
    {
        EngineHost.AfterUpdate += OnFrame;
    }

    /// <summary>
    /// The finger touches the screen at (x, y) pixels. A finger already down is lifted first.
    /// </summary>
    public static void HostTouchStart(float x, float y)
    {
        if (sIsDown)
        {
            HostTouchEnd();
        }
        sIsDown = true;
        sPosition = new Vector2(x, y);
        Raise(On_TouchStart, (TouchStartHandler h, Gesture g) => h(g));
    }

    /// <summary>
    /// The finger, still down, moves to (x, y). Ignored when no finger is down.
    /// </summary>
    public static void HostTouchMove(float x, float y)
    {
        if (!sIsDown)
        {
            return;
        }
        sPosition = new Vector2(x, y);
        Raise(On_TouchDown, (TouchDownHandler h, Gesture g) => h(g));
    }

    /// <summary>
    /// The finger leaves the screen where it last was. Ignored when no finger is down.
    /// </summary>
    public static void HostTouchEnd()
    {
        if (!sIsDown)
        {
            return;
        }
        sIsDown = false;
        Raise(On_TouchUp, (TouchUpHandler h, Gesture g) => h(g));
    }

    private static void OnFrame()
    {
        if (sIsDown)
        {
            Raise(On_TouchDown, (TouchDownHandler h, Gesture g) => h(g));
        }
    }

    /// <summary>
    /// Calls each listener in turn; one that throws is reported like any game callback and the
    /// others still run.
    /// </summary>
    private static void Raise<T>(T handlers, Action<T, Gesture> call) where T : Delegate
    {
        if (handlers == null)
        {
            return;
        }
        foreach (Delegate handler in handlers.GetInvocationList())
        {
            try
            {
                call((T)handler, new Gesture(sPosition));
            }
            catch (Exception e)
            {
                Report(e);
            }
        }
    }

    private static void Report(Exception e)
    {
        EngineHost.ExceptionCount++;
        Console.Error.WriteLine("Exception: " + e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
    }
}
