/*
 * Hides a window through a coroutine started on the UIEventManager singleton. The window is
 * disabled, waits for the duration from OnPreHideWindow, and is then hidden by the UI manager. It
 * is destroyed if destroyAfterHide is set or it is a cloned copy.
 */
using System.Collections;
using Doodle;
using UnityEngine;

/// <summary>
/// An UIWindow that will used the Coroutine to handle the animation
/// </summary>
public abstract class UICoroutineWindow : UIWindowBase
{
    public override void InternalHide(System.Action onFinsih = null)
    {
        DDSingleton<UIEventManager>.Instance.StartCoroutine(HideCoroutine(onFinsih));
    }

    private IEnumerator HideCoroutine(System.Action onFinsih)
    {
        Enable = false;
        var timeDelta = OnPreHideWindow();
        // Real time ignores Time.timeScale, so the wait still ends while the game is paused.
        var start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + timeDelta)
        {
            yield return null;
        }

        DDSingleton<UIManagerBase>.Instance.HideWindow(Key(), this);
        OnHideWindow();

        if (onFinsih != null)
        {
            onFinsih.Invoke();
        }

        if (windowData.destroyAfterHide)
        {
            DDSingleton<UIManagerBase>.Instance.RemoveWindow(Key(), this);
            OnDestroyWindow();
        }
        else if (IsClonedCopy)
        {
            OnDestroyWindow();
        }
    }
}
