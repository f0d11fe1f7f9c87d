/*
 * Base for dialog windows. Awake ensures a UIPanel exists, marks the window as a dialog with a
 * background collider, then calls OnAwakeInit. With isZoomInZoomOut set, showing zooms in and
 * hiding returns the zoom-out length, which the coroutine hide waits out. Escape or Backspace
 * dismisses the dialog through the UI manager, or hides it directly if there is none.
 */
using Doodle;
using UnityEngine;

/// <summary>
/// A Dialog is simple a windows where you should handle the action
/// </summary>
public abstract class Dialog : UICoroutineWindow
{
    protected UIPanel uiPanel;

    public bool isCancellable = true;

    public bool isZoomInZoomOut = true;

    protected override void Awake()
    {
        uiPanel = GetComponent<UIPanel>();
        if (uiPanel == null)
        {
            uiPanel = gameObject.AddComponent<UIPanel>();
        }

        windowData.showMode = UIWindowShowMode.DoNothing;
        windowData.windowType = UIWindowType.Dialog;
        windowData.colliderMode = UIWindowColliderMode.WithBg;
        OnAwakeInit();
    }

    public override void OnShowWindow(WindowCoreData data = null)
    {
        if (isZoomInZoomOut)
        {
            UIAnimations.DoDialogShow(transform, uiPanel);
        }
    }

    public override float OnPreHideWindow()
    {
        if (isZoomInZoomOut)
        {
            return UIAnimations.DoDialogHide(transform, uiPanel);
        }

        return 0.0f;
    }

    public override void HandleKeyUp(KeyCode keyCode)
    {
        if (keyCode == KeyCode.Escape || keyCode == KeyCode.Backspace)
        {
            Dismiss();
            return;
        }
    }

    public virtual void Dismiss()
    {
        // The hide coroutine clears Enable first, so repeated dismissals during a hide do nothing.
        if (Enable)
        {
            if (DDSingleton<UIManagerBase>.Instance != null)
            {
                DDSingleton<UIManagerBase>.Instance.DismissDialog(Key());
            }
            else
            {
                StartCoroutine(HideDirectlyCoroutine(null));
            }
        }
    }
}
