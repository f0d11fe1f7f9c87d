using System;
using UnityEngine;

/// <summary>
/// Base of every screen that UIManager shows. UIManager calls OnEnter after showing a screen with
/// ShowUIWithEnter and OnExit before hiding it; Back is what the Android back key (Escape) does
/// on the top-most screen, and by default it closes the screen.
/// </summary>
public class BaseView : MonoBehaviour
{
    /// <summary>
    /// The registry entry (UIInfo) this instance was loaded for; set by UIManager. Not serialized,
    /// so a clone does not inherit it.
    /// </summary>
    public UIData ViewData { get; set; }

    /// <summary>
    /// Overrides call the base first; enterFinish runs once the screen has entered.
    /// </summary>
    public virtual void OnEnter(object parm, Action enterFinish = null)
    {
        if (enterFinish != null)
        {
            enterFinish();
        }
    }

    /// <summary>
    /// Runs while the screen is still active, just before UIManager hides it.
    /// </summary>
    public virtual void OnExit(object parm, Action exitFinish = null)
    {
        if (exitFinish != null)
        {
            exitFinish();
        }
    }

    public virtual void Back(object parm = null, Action closeFinish = null)
    {
        CloseUI(closeFinish);
    }

    /// <summary>
    /// Closes this screen; closeFinish runs after it is hidden.
    /// </summary>
    public void CloseUI(Action closeFinish = null)
    {
        if (ViewData != null && SingletonUnity<UIManager>.Instance != null)
        {
            SingletonUnity<UIManager>.Instance.CloseUI(ViewData, closeFinish);
            return;
        }

        // A screen that UIManager did not load has no registry entry, so it just hides itself.
        OnExit(null);
        gameObject.SetActive(false);
        if (closeFinish != null)
        {
            closeFinish();
        }
    }

    /// <summary>
    /// Closes the screen registered under data, which need not be this one.
    /// </summary>
    public void CloseUI(UIData data, Action closeFinish = null)
    {
        SingletonUnity<UIManager>.Instance.CloseUI(data, closeFinish);
    }

    public void ShowUI(UIData data)
    {
        SingletonUnity<UIManager>.Instance.ShowUI(data);
    }
}
