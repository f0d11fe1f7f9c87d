// Stand-in for NGUI's UICamera (library not available here).
using UnityEngine;

/// <summary>
/// The UI input camera. Here it only watches the screen: after a frame in which Screen.width or
/// Screen.height changed, onScreenResize is raised.
/// </summary>
public class UICamera : MonoBehaviour
{
    public delegate void OnScreenResize();

    public static OnScreenResize onScreenResize;

    private static int sLastWidth;
    private static int sLastHeight;

    static UICamera()
    {
        sLastWidth = Screen.width;
        sLastHeight = Screen.height;
        EngineHost.AfterUpdate += CheckScreen;
    }

    private static void CheckScreen()
    {
        if (Screen.width == sLastWidth && Screen.height == sLastHeight)
        {
            return;
        }
        sLastWidth = Screen.width;
        sLastHeight = Screen.height;
        if (onScreenResize == null)
        {
            return;
        }
        foreach (OnScreenResize handler in onScreenResize.GetInvocationList())
        {
            try
            {
                handler();
            }
            catch (System.Exception e)
            {
                EventDelegate.Report(e);
            }
        }
    }
}
