using System.Collections.Generic;
using UnityEngine;

namespace Doodle
{
    /// <summary>
    /// Keeps the windows of the Doodle kit: loads window prefabs (StaticShow), shows them through
    /// their own InternalShow, hides and removes them when they report back, and remembers which
    /// Normal windows a shown window hid so GoPreWindow can bring them back. Window instances live
    /// under this object.
    /// </summary>
    public class UIManagerBase : DDSingleton<UIManagerBase>
    {
        /// <summary>
        /// Single-instance windows by Key().
        /// </summary>
        private Dictionary<int, UIWindowBase> mAllWindows = new Dictionary<int, UIWindowBase>();

        /// <summary>
        /// Shown windows, the latest last.
        /// </summary>
        private List<UIWindowBase> mShowingWindows = new List<UIWindowBase>();

        private Stack<WindowNavigationData> mBackSequence = new Stack<WindowNavigationData>();

        /// <summary>
        /// The window being shown while its InternalShow clears the others, so it is spared.
        /// </summary>
        private UIWindowBase mShowingTarget;

        protected override void InitOnAwake()
        {
            // Coroutine windows run their hide on the UIEventManager, so one must exist.
            if (DDSingleton<UIEventManager>.Instance == null)
            {
                gameObject.AddComponent<UIEventManager>();
            }
        }

        /// <summary>
        /// Loads the window prefab at path (or reuses the single instance already loaded from it,
        /// or the window registered under id) and shows it. Without singleInstance every call makes
        /// a copy that is destroyed once hidden. addBgCollider puts a background collider behind a
        /// window whose colliderMode asks for one. The manager is created when the scene has none.
        /// </summary>
        public static UIWindowBase StaticShow(string path, int id = -1, bool singleInstance = true,
            bool addBgCollider = true)
        {
            if (DoodleUtils.isNull(path))
            {
                Debug.LogError("UIManagerBase: no window path");
                return null;
            }

            UIManagerBase manager = Instance;
            if (manager == null)
            {
                manager = new GameObject("UIManagerBase").AddComponent<UIManagerBase>();
            }

            UIWindowBase window = null;
            if (singleInstance)
            {
                window = UIWindowBase.GetTempWindow(path);
                if (window == null && id >= 0)
                {
                    window = manager.GetWindow(id);
                }
            }

            if (window == null)
            {
                window = manager.LoadWindow(path, !singleInstance, addBgCollider);
                if (window == null)
                {
                    return null;
                }
                if (singleInstance)
                {
                    UIWindowBase.AddTempWindow(path, window);
                }
            }

            manager.ShowWindow(window, null);
            return window;
        }

        /// <summary>
        /// Shows the loaded window registered under id; onShown gets it once it is shown.
        /// </summary>
        public UIWindowBase ShowWindow(int id, WindowCoreData showData = null, StateChangeListener onShown = null)
        {
            UIWindowBase window = GetWindow(id);
            if (window == null)
            {
                Debug.LogWarning("UIManagerBase: no loaded window with id " + id);
                return null;
            }

            ShowWindow(window, showData);
            if (onShown != null)
            {
                onShown(window);
            }
            return window;
        }

        /// <summary>
        /// Called by a window once it has hidden itself: it is no longer shown and is deactivated.
        /// </summary>
        public void HideWindow(int id, UIWindowBase window)
        {
            if (window == null)
            {
                window = GetShowingWindow(id);
            }
            if (window == null)
            {
                return;
            }

            mShowingWindows.Remove(window);
            NGUITools.SetActive(window.gameObject, false);
        }

        /// <summary>
        /// Forgets a window that is about to be destroyed.
        /// </summary>
        public void RemoveWindow(int id, UIWindowBase window)
        {
            mShowingWindows.Remove(window);

            UIWindowBase registered;
            if (mAllWindows.TryGetValue(id, out registered)
                && (object.ReferenceEquals(registered, window) || registered == null))
            {
                mAllWindows.Remove(id);
            }
        }

        /// <summary>
        /// Hides the top-most shown window with this id, with its hide animation.
        /// </summary>
        public void DismissDialog(int id)
        {
            UIWindowBase window = GetShowingWindow(id);
            if (window == null)
            {
                return;
            }
            window.InternalHide(null);
        }

        /// <summary>
        /// Leaves the latest Normal window: hides it and shows again the windows it hid. onBack
        /// gets the window shown back (null when it had hidden none). False when there is no
        /// earlier step to return to.
        /// </summary>
        public bool GoPreWindow(StateChangeListener onBack = null)
        {
            if (mBackSequence.Count < 2)
            {
                return false;
            }

            WindowNavigationData current = mBackSequence.Pop();
            UIWindowBase leaving = current.targetWindow;
            if (leaving != null && mShowingWindows.Contains(leaving))
            {
                // Out of the shown list at once, so showing the others back leaves it to its own
                // hide.
                mShowingWindows.Remove(leaving);
                leaving.InternalHide(null);
            }

            UIWindowBase shownBack = null;
            for (int i = 0; i < current.hiddenWindows.Count; i++)
            {
                UIWindowBase hidden = current.hiddenWindows[i];
                if (hidden != null)
                {
                    ShowInternal(hidden, true, null);
                    shownBack = hidden;
                }
            }

            if (onBack != null)
            {
                onBack(shownBack);
            }
            return true;
        }

        /// <summary>
        /// Destroys every shown window except Fixed ones and the one being shown.
        /// </summary>
        public void DestroyAllShowingWindow()
        {
            List<UIWindowBase> windows = new List<UIWindowBase>(mShowingWindows);
            for (int i = 0; i < windows.Count; i++)
            {
                UIWindowBase window = windows[i];
                if (window == null)
                {
                    mShowingWindows.Remove(window);
                    continue;
                }
                if (object.ReferenceEquals(window, mShowingTarget) || window.windowData.windowType == UIWindowType.Fixed)
                {
                    continue;
                }

                mShowingWindows.Remove(window);
                RemoveWindow(window.Key(), window);
                NGUITools.SetActive(window.gameObject, false);
                window.OnDestroyWindow();
            }
        }

        /// <summary>
        /// Hides every shown window at once, without animation, except the one being shown and,
        /// unless includeFixed, the Fixed ones.
        /// </summary>
        public void HideAllShowingWindow(bool includeFixed = false)
        {
            List<UIWindowBase> windows = new List<UIWindowBase>(mShowingWindows);
            for (int i = 0; i < windows.Count; i++)
            {
                UIWindowBase window = windows[i];
                if (window == null)
                {
                    mShowingWindows.Remove(window);
                    continue;
                }
                if (object.ReferenceEquals(window, mShowingTarget))
                {
                    continue;
                }
                if (!includeFixed && window.windowData.windowType == UIWindowType.Fixed)
                {
                    continue;
                }
                window.HideDirectly();
            }
        }

        /// <summary>
        /// Passes a UI event to the window it names: the shown window whose Key() is id gets
        /// eventName as a message carrying the id (a method of that name on the window's object
        /// runs). A negative id sends it to every shown window.
        /// </summary>
        public void DispatchEvent(string eventName, int id)
        {
            if (DoodleUtils.isNull(eventName))
            {
                return;
            }

            List<UIWindowBase> windows = new List<UIWindowBase>(mShowingWindows);
            for (int i = windows.Count - 1; i >= 0; i--)
            {
                UIWindowBase window = windows[i];
                if (window == null || (id >= 0 && window.Key() != id))
                {
                    continue;
                }

                window.gameObject.SendMessage(eventName, id, SendMessageOptions.DontRequireReceiver);
                if (id >= 0)
                {
                    return;
                }
            }
        }

        private void ShowWindow(UIWindowBase window, WindowCoreData showData)
        {
            // A Normal window is a navigation step: the Normal windows its show mode hides come
            // back with GoPreWindow.
            if (window.windowData.windowType == UIWindowType.Normal)
            {
                if (window.windowData.showMode == UIWindowShowMode.DestoryOtherWindow)
                {
                    mBackSequence.Clear();
                }

                WindowNavigationData navigation = new WindowNavigationData();
                navigation.targetWindow = window;
                if (window.windowData.showMode == UIWindowShowMode.HideOtherWindow)
                {
                    for (int i = 0; i < mShowingWindows.Count; i++)
                    {
                        UIWindowBase shown = mShowingWindows[i];
                        if (shown != null && !object.ReferenceEquals(shown, window)
                            && shown.windowData.windowType == UIWindowType.Normal)
                        {
                            navigation.hiddenWindows.Add(shown);
                        }
                    }
                }
                mBackSequence.Push(navigation);
                window.NavigationData = navigation;
            }

            ShowInternal(window, false, showData);
        }

        private void ShowInternal(UIWindowBase window, bool isBack, WindowCoreData showData)
        {
            mShowingTarget = window;
            try
            {
                window.InternalShow(this, isBack, showData);
            }
            finally
            {
                mShowingTarget = null;
            }

            mShowingWindows.Remove(window);
            mShowingWindows.Add(window);
        }

        private UIWindowBase LoadWindow(string path, bool isCopy, bool addBgCollider)
        {
            GameObject prefab = Resources.Load(path) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("UIManagerBase: can not load window " + path);
                return null;
            }

            GameObject go = Instantiate(prefab);
            go.transform.SetParent(transform, false);

            UIWindowBase window = go.GetComponent<UIWindowBase>();
            if (window == null)
            {
                Debug.LogError("UIManagerBase: window prefab " + path + " has no UIWindowBase");
                Destroy(go);
                return null;
            }

            window.IsClonedCopy = isCopy;
            if (!isCopy)
            {
                mAllWindows[window.Key()] = window;
            }

            if (addBgCollider && window.windowData.colliderMode != UIWindowColliderMode.None)
            {
                AddColliderBg(window);
            }
            return window;
        }

        /// <summary>
        /// Adds the child "ColliderBg" that holds the background collider, the one that keeps taps
        /// from reaching the windows underneath, and lets the window hook its callbacks to it.
        /// </summary>
        private void AddColliderBg(UIWindowBase window)
        {
            GameObject bg = new GameObject("ColliderBg");
            bg.transform.SetParent(window.transform, false);
            window.OnAddColliderBg(bg);
        }

        private UIWindowBase GetWindow(int id)
        {
            UIWindowBase window;
            if (!mAllWindows.TryGetValue(id, out window))
            {
                return null;
            }
            if (window == null)
            {
                mAllWindows.Remove(id);
                return null;
            }
            return window;
        }

        private UIWindowBase GetShowingWindow(int id)
        {
            for (int i = mShowingWindows.Count - 1; i >= 0; i--)
            {
                UIWindowBase window = mShowingWindows[i];
                if (window != null && window.Key() == id)
                {
                    return window;
                }
            }
            return null;
        }
    }
}
