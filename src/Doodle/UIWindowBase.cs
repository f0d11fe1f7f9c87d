/*
 * Abstract MonoBehaviour base for UI windows, defining the lifecycle hooks that the UI manager
 * drives. Awake calls OnAwakeInit. InternalShow or ShowDirectly activates the object and calls
 * OnShowWindow or OnReShowWindow. HideDirectly or HideDirectlyCoroutine runs OnPreHideWindow,
 * tells the manager to hide the window, calls OnHideWindow and, when flagged, removes and destroys
 * it. Callbacks stored by the chaining setters run at hide and destroy time, and a static
 * dictionary keeps one window per prefab path until the application quits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Doodle;
using UnityEngine;

namespace Doodle
{

    /// <summary>
    /// 所有uiba及的基类 ,包含有几个最初始的接口
    /// </summary>
    public abstract class UIWindowBase : MonoBehaviour
    {
        /// <summary>
        /// When true and destroyAfterHide is false, both hide paths still destroy the window after
        /// hiding it.
        /// </summary>
        [HideInInspector]
        //是否是复制出来的对象,会在销毁时清除掉
        public bool IsClonedCopy;

        /// <summary>
        /// showMode is read by InternalShow to clear other windows first, and destroyAfterHide
        /// decides whether hiding ends in destruction.
        /// </summary>
        public WindowCoreData windowData = new WindowCoreData();

        /// <summary>
        /// A null value means the window was not reached through navigation, and BackWindow and
        /// HandleKeyUp branch on that.
        /// </summary>
        private WindowNavigationData navigationData;

        private int minDepth = 1;

        /// <summary>
        /// Only one callback is held, so a later SetOnHideAction replaces the earlier one.
        /// </summary>
        private Action onHideWindowAction;


        private Action onDestroyAction;
        protected bool isEnable = true;

        public abstract int Key();

        public abstract void OnAwakeInit();

        public abstract void OnShowWindow(WindowCoreData data = null);

        public abstract void InternalHide(Action onFinsih = null);

        public int MinDepth
        {
            get { return minDepth; }
            set { minDepth = value; }
        }

        /// <summary>
        /// windows通行证，表示整个流程信息
        /// </summary>
        /// <value>The token.</value>
        public virtual WindowNavigationData NavigationData
        {
            get { return navigationData; }
            set { navigationData = value; }
        }

        /// <summary>
        /// window 是否进入可输入状态
        /// </summary>
        public virtual bool Enable { get { return isEnable; } set { isEnable = value; } }


        //InitStep(1):Awake初始化,生成的时候只执行一次
        protected virtual void Awake()
        {
            // A subclass that overrides Awake must call the base version, or OnAwakeInit never
            // runs.
            OnAwakeInit();
        }

        //ShowStep(3) 所有动画执行完毕之后,执行
        public virtual void OnReShowWindow(WindowCoreData data = null)
        {
            // By default, returning to a window is treated the same as showing it for the first
            // time.
            OnShowWindow(data);
        }

        //HideStep(1) 隐藏动画执行之前
        public virtual float OnPreHideWindow()
        {
            // The return value is the number of real-time seconds HideDirectlyCoroutine waits
            // before hiding. HideDirectly ignores it, and 0 means no wait.
            return 0f;
        }


        //HideStep(2) 所有动画隐藏之后
        public UIWindowBase SetOnHideAction(Action action)
        {
            onHideWindowAction = action;
            return this;
        }

        public virtual void OnHideWindow()
        {
            if (null != onHideWindowAction)
                onHideWindowAction();
        }

        //DestroyStep(1) 在所有动画销毁之后,执行OnDestroyWindow
        public virtual void OnDestroyWindow()
        {
            OnBeforeDestroyWindow();
            if (null != onDestroyAction)
                onDestroyAction();
            // The callbacks run before Destroy, so they still see a live object.
            Destroy(gameObject);
        }

        public UIWindowBase SetOnDestroyAction(Action action)
        {
            onDestroyAction = action;
            return this;
        }


        //DestroyStep(2) 隐藏动画播完以后执行，在Destrory之前的点
        protected virtual void OnBeforeDestroyWindow()
        {
        }

        /// <summary>
        /// 如果有bgcolliderr的话，添加colloderbg的回调
        /// </summary>
        /// <param name="obj"></param>
        public virtual void OnAddColliderBg(GameObject obj)
        {
        }

        /// <summary>
        /// 前往下个window
        /// </summary>
        public void GoNextWindow(int id)
        {
            WindowCoreData data = new WindowCoreData();
            data.showMode = UIWindowShowMode.HideOtherWindow;
            DDSingleton<UIManagerBase>.Instance.ShowWindow(id, data, null);
        }

        /// <summary>
        /// 返回上个窗口
        /// </summary>
        public virtual void BackWindow()
        {
            // With no navigation data, the base HandleKeyUp(Escape) does nothing, because it only
            // calls BackWindow when navigationData is non-null. Because of that check, the two
            // methods cannot recurse into each other unless a subclass overrides one of them.
            if (navigationData == null) //如果手动生成，底层生成的window
            {
                //走最基本的返回
                HandleKeyUp(KeyCode.Escape);
            }
            else
            {
                DDSingleton<UIManagerBase>.Instance.GoPreWindow(null);
            }
        }

        /// <summary>
        /// window处理按键抬起事件，一般用于 esc 键
        /// </summary>
        /// <param name="keyCode"></param>
        public virtual void HandleKeyUp(KeyCode keyCode)
        {
            if (keyCode == KeyCode.Escape && navigationData != null)
            {
                BackWindow();
            }
        }
        /// <summary>
        /// 传入最新的数据，并在所有动画结束之后重置window内容
        /// </summary>
        public virtual void InternalShow(UIManagerBase manager, bool isBack, WindowCoreData showData)
        {
            // Other windows are destroyed or hidden before this one is activated. Any other mode
            // leaves them untouched.
            switch (windowData.showMode)
            {
                case UIWindowShowMode.DestoryOtherWindow:
                    manager.DestroyAllShowingWindow();
                    break;
                case UIWindowShowMode.HideOtherWindow:
                    manager.HideAllShowingWindow(false);
                    break;
            }
            NGUITools.SetActive(gameObject, true); //激活本窗口
            // This resets the false value that the hide paths set.
            Enable = true;

            //do your window logic
            if (isBack)
                OnReShowWindow(showData);
            else
                OnShowWindow(showData);
        }

        /// <summary>
        /// 不播动画直接显示
        /// </summary>
        public virtual void ShowDirectly(WindowCoreData showData)
        {
            // Unlike InternalShow, this skips showMode handling and always uses OnShowWindow,
            // never the re-show hook.
            NGUITools.SetActive(gameObject, true); //激活本窗口
            Enable = true;

            //do your window logic
            OnShowWindow(showData);
        }

        /// <summary>
        /// [注意]关闭界面时,不会播放任何动画,且自动隐藏窗口Gameobject吗,但是子类中的对象不会隐藏.
        /// </summary>
        public virtual void HideDirectly()
        {
            Enable = false;

            OnPreHideWindow();
            if (DDSingleton<UIManagerBase>.Instance != null)
                DDSingleton<UIManagerBase>.Instance.HideWindow(Key(), this);
            OnHideWindow();
            // destroyAfterHide takes precedence over IsClonedCopy. Only this branch removes the
            // window from the manager before destroying it.
            if (windowData.destroyAfterHide)
            {
                if (DDSingleton<UIManagerBase>.Instance != null)
                    DDSingleton<UIManagerBase>.Instance.RemoveWindow(Key(), this);
                OnDestroyWindow();
            }
            else if(IsClonedCopy)
            {
                OnDestroyWindow();
            }
        }

        public IEnumerator HideDirectlyCoroutine(Action onFinsih)
        {
            Enable = false;
            var timeDelta = OnPreHideWindow();
            var start = Time.realtimeSinceStartup;
            // Example: if OnPreHideWindow returns 0.3, the loop yields once per frame until 0.3
            // real seconds have passed, and time scale has no effect. A return of 0 skips the loop
            // entirely.
            while (Time.realtimeSinceStartup < start + timeDelta)
            {
                yield return null;
            }
            if (DDSingleton<UIManagerBase>.Instance != null)
                DDSingleton<UIManagerBase>.Instance.HideWindow(Key(), this);
            OnHideWindow();
            // onFinsih runs after OnHideWindow but before any removal or destruction.
            if (null != onFinsih)
                onFinsih();
            if (windowData.destroyAfterHide)
            {
                if (DDSingleton<UIManagerBase>.Instance != null)
                    DDSingleton<UIManagerBase>.Instance.RemoveWindow(Key(), this);
                OnDestroyWindow();
            }
            else if(IsClonedCopy)
            {
                OnDestroyWindow();
            }
        }

        //[注意] 尽量只用于窗口类对外调用的api，减少在viewmodel<viewer/view>里面使用，用于显示一个全局的，单例窗口统一调用的api
        public static UIWindowBase ShowStatic(string path, bool singleInstance = true,
            bool addBgCollider = true, int id = -1)
        {
            // This forwards the arguments in a different order, with id placed before
            // singleInstance.
            return UIManagerBase.StaticShow(path, id, singleInstance, addBgCollider);
        }

        protected static Dictionary<string, UIWindowBase> _dicTempWindow = new Dictionary<string, UIWindowBase>();

        public static UIWindowBase GetTempWindow(string prefabPath)
        {
            // An unknown path yields null rather than throwing.
            if (_dicTempWindow.ContainsKey(prefabPath))
            {
                return _dicTempWindow[prefabPath];
            }
            return null;
        }

        public static void AddTempWindow(string prefabPath, UIWindowBase window)
        {
            // A null window or an empty path is ignored. For an existing key, the last window
            // added replaces the earlier one.
            if(window == null || DoodleUtils.isNull(prefabPath))
            {
                return;
            }
            if (_dicTempWindow.ContainsKey(prefabPath))
            {
                _dicTempWindow[prefabPath] = window;
            }
            else
            {
                _dicTempWindow.Add(prefabPath, window);
            }
        }

        //-------系统生命周期--------//
        void OnApplicationQuit()
        {
            Debug.Log("uiwindowbase OnApplicationQuit");
            // The dictionary is static and shared by all windows. Every window runs this on quit,
            // and clearing it more than once is harmless.
            _dicTempWindow.Clear();
        }
    

    }
}
