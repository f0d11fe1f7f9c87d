using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads, shows and closes the screens registered in UIInfo. A screen's prefab is
/// Resources/&lt;UIData.path&gt;; its instance lives under this object and is kept for reuse when
/// UIData.isCache is set. Shown screens are ordered by UIData.UIType, later shows on top within a
/// type, and the Android back key (Escape) goes to the top-most one.
/// </summary>
public class UIManager : SingletonUnity<UIManager>
{
    public InterfaceName CurrentInterface;

    /// <summary>
    /// Set by UIFXManager while its cut-to sweep runs.
    /// </summary>
    public bool IsCutTo;

    public bool NeedShowRateUsPage;
    public bool IsRateUsPageOn;
    public bool IsDailyLoginPageOn;

    /// <summary>
    /// Buttons ignore taps while a screen transition runs.
    /// </summary>
    public bool CanInteraction
    {
        get { return !IsCutTo; }
    }

    /// <summary>
    /// Shown screens, lowest first: sorted by UIType, then by the order they were shown.
    /// </summary>
    private List<BaseView> mShownViews = new List<BaseView>();

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BaseView top = GetTopView();
            if (top != null)
            {
                // Each screen's Back decides for itself; several ignore it or check
                // CanInteraction first.
                top.Back();
            }
        }
    }

    /// <summary>
    /// Shows the screen without calling its OnEnter. callback gets the view and parm.
    /// </summary>
    public void ShowUI(UIData data, Action<BaseView, object> callback = null, object parm = null)
    {
        BaseView view = Show(data);
        if (view != null && callback != null)
        {
            callback(view, parm);
        }
    }

    /// <summary>
    /// Shows the screen, then calls its OnEnter(parm), then callback(view, parm).
    /// </summary>
    public void ShowUIWithEnter(UIData data, Action<BaseView, object> callback = null, object parm = null)
    {
        BaseView view = Show(data);
        if (view == null)
        {
            return;
        }

        view.OnEnter(parm);
        if (callback != null)
        {
            callback(view, parm);
        }
    }

    /// <summary>
    /// Calls OnExit, hides the screen (destroys it when it is not cached), then closeFinish. A
    /// screen that is not shown is left alone, but closeFinish still runs.
    /// </summary>
    public void CloseUI(UIData data, Action closeFinish = null)
    {
        BaseView view = data != null ? data.curView : null;
        if (view != null && mShownViews.Contains(view))
        {
            mShownViews.Remove(view);
            view.OnExit(null);

            // OnExit may have destroyed or reopened the screen itself.
            if (view != null && !mShownViews.Contains(view))
            {
                if (data.isCache)
                {
                    view.gameObject.SetActive(false);
                }
                else
                {
                    Destroy(view.gameObject);
                    data.curView = null;
                }
            }
        }

        if (closeFinish != null)
        {
            closeFinish();
        }
    }

    private BaseView Show(UIData data)
    {
        if (data == null)
        {
            Debug.LogError("UIManager: no ui data to show");
            return null;
        }

        BaseView view = data.curView;
        if (view == null)
        {
            view = Load(data);
            if (view == null)
            {
                return null;
            }
        }

        mShownViews.Remove(view);
        if (!view.gameObject.activeSelf)
        {
            view.gameObject.SetActive(true);
        }

        // Screens hidden or destroyed behind the manager's back are dropped first.
        mShownViews.RemoveAll(shown => !IsShown(shown));

        // Above every shown screen of the same or a lower type, below the higher types.
        int index = 0;
        while (index < mShownViews.Count && mShownViews[index].ViewData.uiType <= data.uiType)
        {
            index++;
        }
        mShownViews.Insert(index, view);
        return view;
    }

    private BaseView Load(UIData data)
    {
        GameObject prefab = Resources.Load(data.path) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("UIManager: can not load ui prefab " + data.path);
            return null;
        }

        GameObject go = Instantiate(prefab);
        go.name = data.name;
        go.transform.SetParent(transform, false);

        BaseView view = go.GetComponent<BaseView>();
        if (view == null)
        {
            Debug.LogError("UIManager: ui prefab " + data.path + " has no BaseView");
            Destroy(go);
            return null;
        }

        view.ViewData = data;
        data.curView = view;
        return view;
    }

    private bool IsShown(BaseView view)
    {
        return view != null && view.gameObject.activeSelf;
    }

    private BaseView GetTopView()
    {
        for (int i = mShownViews.Count - 1; i >= 0; i--)
        {
            if (IsShown(mShownViews[i]))
            {
                return mShownViews[i];
            }
        }
        return null;
    }
}
