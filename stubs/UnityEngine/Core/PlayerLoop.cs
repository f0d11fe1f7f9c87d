// Part of the engine stand-in: object registry, script lifecycle and the frame loop behind EngineHost (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        // Owner handed to a component while its constructor runs.
        internal static GameObject PendingOwner;
        // True while prefab assets are being built: new GameObjects are assets then.
        internal static bool CreatingAssets;
        // True while a scene's build() runs: Awake/OnEnable are deferred.
        internal static bool SceneLoading;

        static readonly List<GameObject> liveObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Component> deferred = new List<Component>();
        static List<GameObject> createdDuringLoad = new List<GameObject>();

        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<double, Object>> delayedDestroy = new List<KeyValuePair<double, Object>>();

        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float rate;
            public long seq;
            public bool cancelled;
        }

        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static long invokeSeq;

        sealed class ScheduledAction
        {
            public double due;
            public int frame;
            public long seq;
            public Action action;
        }

        static readonly List<ScheduledAction> scheduled = new List<ScheduledAction>();
        static long scheduleSeq;

        internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        /// <summary>
        /// Scenes here are only build actions registered by build index. Unity loads scene assets
        /// listed in its build settings.
        /// </summary>
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static bool quitDone;

        // ---------------------------------------------------------------- registry

        internal static void RegisterGameObject(GameObject go)
        {
            if (go.isAsset)
            {
                return;
            }
            liveObjects.Add(go);
            if (SceneLoading)
            {
                createdDuringLoad.Add(go);
            }
        }

        internal static void RegisterComponent(Component c)
        {
            if (c.owner.isAsset)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            else if (c is Rigidbody rb)
            {
                Physics.bodies.Add(rb);
            }
            else if (c is Collider col)
            {
                Physics.colliders.Add(col);
            }
        }

        internal static List<GameObject> LiveObjectsSnapshot()
        {
            var list = new List<GameObject>(liveObjects.Count);
            foreach (GameObject go in liveObjects)
            {
                if (!go.destroyed)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        internal static int RootSiblingIndex(GameObject go)
        {
            int index = 0;
            foreach (GameObject g in liveObjects)
            {
                if (ReferenceEquals(g, go))
                {
                    return index;
                }
                if (!g.destroyed && g.transform.parentTr == null)
                {
                    index++;
                }
            }
            return 0;
        }

        internal static IEnumerable<Object> FindLiveObjects(Type type)
        {
            foreach (GameObject go in LiveObjectsSnapshot())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type == typeof(GameObject))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        static void Compact()
        {
            liveObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Physics.bodies.RemoveAll(b => b.destroyed);
            Physics.colliders.RemoveAll(c => c.destroyed);
        }

        // ---------------------------------------------------------------- calls

        internal static object Call(Object target, MethodInfo m, object[] args)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                ReportException(e);
            }
            return null;
        }

        /// <summary>
        /// Exceptions thrown by script callbacks are written to standard error and counted in
        /// EngineHost.ExceptionCount, whereas Unity reports them as errors in its own console log;
        /// in both, the loop carries on with the remaining scripts.
        /// </summary>
        internal static void ReportException(Exception e)
        {
            EngineHost.ExceptionCount++;
            Console.Error.WriteLine("Exception: " + e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                ReportException(e);
            }
        }

        // ---------------------------------------------------------------- lifecycle

        internal static void OnComponentAdded(Component c)
        {
            if (c.owner.IsLive)
            {
                ActivateComponent(c);
            }
        }

        // Awake (once) and OnEnable for a component whose object is live.
        internal static void ActivateComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed || !mb.owner.IsLive)
            {
                return;
            }
            if (SceneLoading)
            {
                deferred.Add(mb);
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, ReflectionCache.Get(mb.GetType()).Awake, null);
            }
            if (!mb.destroyed && mb.m_Enabled && !mb.enableCalled && mb.owner.IsLive)
            {
                mb.enableCalled = true;
                Call(mb, ReflectionCache.Get(mb.GetType()).OnEnable, null);
            }
        }

        static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                CollectTree(child.owner, into);
            }
        }

        internal static void ActivateTree(GameObject root)
        {
            var tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                if (!go.IsLive)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    ActivateComponent(c);
                }
            }
        }

        internal static void DeactivateTree(GameObject root)
        {
            var tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                if (go.IsLive)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                        Disable(mb);
                    }
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.destroyed || mb.owner == null || mb.owner.isAsset)
            {
                return;
            }
            if (mb.m_Enabled)
            {
                if (mb.owner.IsLive)
                {
                    ActivateComponent(mb);
                }
            }
            else
            {
                Disable(mb);
            }
        }

        /// <summary>OnDisable for a behaviour whose OnEnable has run, once.</summary>
        static void Disable(MonoBehaviour mb)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, ReflectionCache.Get(mb.GetType()).OnDisable, null);
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || !mb.awoken || mb.destroyed || !mb.m_Enabled || !mb.enableCalled || !mb.owner.IsLive)
                {
                    continue;
                }
                mb.started = true;
                MethodInfo start = ReflectionCache.Get(mb.GetType()).Start;
                if (start == null)
                {
                    continue;
                }
                object result = Call(mb, start, null);
                if (result is IEnumerator routine && !mb.destroyed && mb.owner.IsLive)
                {
                    Coroutines.Start(mb, routine, "Start");
                }
            }
        }

        static bool CanUpdate(MonoBehaviour mb)
        {
            return mb.started && !mb.destroyed && mb.m_Enabled && mb.enableCalled && mb.owner.IsLive;
        }

        static void RunFixedUpdates()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                MethodInfo m = ReflectionCache.Get(mb.GetType()).FixedUpdate;
                if (m != null && CanUpdate(mb))
                {
                    Call(mb, m, null);
                }
            }
        }

        static void RunUpdates()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                MethodInfo m = ReflectionCache.Get(mb.GetType()).Update;
                if (m != null && CanUpdate(mb))
                {
                    Call(mb, m, null);
                }
            }
        }

        static void RunLateUpdates()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                MethodInfo m = ReflectionCache.Get(mb.GetType()).LateUpdate;
                if (m != null && CanUpdate(mb))
                {
                    Call(mb, m, null);
                }
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (delay > 0f)
            {
                delayedDestroy.Add(new KeyValuePair<double, Object>(Time.timeD + delay, obj));
            }
            else if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        static void RunPendingDestroys()
        {
            for (int i = delayedDestroy.Count - 1; i >= 0; i--)
            {
                if (delayedDestroy[i].Key <= Time.timeD)
                {
                    pendingDestroy.Add(delayedDestroy[i].Value);
                    delayedDestroy.RemoveAt(i);
                }
            }
            int guard = 0;
            while (pendingDestroy.Count > 0 && guard++ < 100)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.owner != null && c.owner.isAsset)
            {
                c.destroyed = true;
                c.owner.components.Remove(c);
                return;
            }
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                CancelInvokes(mb, null);
                Disable(mb);
                if (mb.awoken && !mb.destroyed)
                {
                    Call(mb, ReflectionCache.Get(mb.GetType()).OnDestroy, null);
                }
            }
            c.destroyed = true;
            if (c.owner != null)
            {
                c.owner.components.Remove(c);
            }
        }

        static void DestroyGameObject(GameObject root)
        {
            var tree = new List<GameObject>();
            CollectTree(root, tree);
            bool asset = root.isAsset;
            if (!asset)
            {
                // OnDisable for everything that was enabled, then OnDestroy for everything awoken.
                foreach (GameObject go in tree)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is MonoBehaviour mb)
                        {
                            Coroutines.StopAll(mb);
                            CancelInvokes(mb, null);
                            Disable(mb);
                        }
                    }
                }
                foreach (GameObject go in tree)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                        {
                            Coroutines.StopAll(mb);
                            CancelInvokes(mb, null);
                            Call(mb, ReflectionCache.Get(mb.GetType()).OnDestroy, null);
                        }
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                go.destroyed = true;
            }
            if (root.transform.parentTr != null)
            {
                root.transform.parentTr.children.Remove(root.transform);
                root.transform.parentTr = null;
            }
        }

        // ---------------------------------------------------------------- invoke

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float rate)
        {
            if (target == null)
            {
                return;
            }
            invokes.Add(new InvokeEntry
            {
                target = target,
                method = method,
                due = Time.timeD + Math.Max(0f, delay),
                rate = rate,
                seq = ++invokeSeq
            });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in invokes)
            {
                if (ReferenceEquals(e.target, target) && (method == null || e.method == method))
                {
                    e.cancelled = true;
                }
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in invokes)
            {
                if (!e.cancelled && ReferenceEquals(e.target, target) && (method == null || e.method == method))
                {
                    return true;
                }
            }
            return false;
        }

        static void RunInvokes()
        {
            var due = new List<InvokeEntry>();
            foreach (InvokeEntry e in invokes)
            {
                if (!e.cancelled && e.due <= Time.timeD)
                {
                    due.Add(e);
                }
            }
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (InvokeEntry e in due)
            {
                if (e.cancelled)
                {
                    continue;
                }
                if (e.target.destroyed)
                {
                    e.cancelled = true;
                    continue;
                }
                if (e.rate > 0f)
                {
                    e.due += e.rate;
                }
                else
                {
                    e.cancelled = true;
                }
                MethodInfo m = ReflectionCache.FindMethod(e.target.GetType(), e.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                Call(e.target, m, null);
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        // ---------------------------------------------------------------- scheduled host actions

        internal static void Schedule(float unscaledSeconds, Action action)
        {
            if (action == null)
            {
                return;
            }
            scheduled.Add(new ScheduledAction
            {
                due = Time.unscaledTimeD + Math.Max(0f, unscaledSeconds),
                frame = Time.frames,
                seq = ++scheduleSeq,
                action = action
            });
        }

        static void RunScheduled()
        {
            var due = new List<ScheduledAction>();
            foreach (ScheduledAction s in scheduled)
            {
                if (s.due <= Time.unscaledTimeD + 1e-9 && s.frame < Time.frames)
                {
                    due.Add(s);
                }
            }
            if (due.Count == 0)
            {
                return;
            }
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (ScheduledAction s in due)
            {
                scheduled.Remove(s);
                Guard(s.action);
            }
        }

        // ---------------------------------------------------------------- scenes

        internal static void LoadScene(int buildIndex)
        {
            Action build;
            if (!scenes.TryGetValue(buildIndex, out build))
            {
                Debug.LogError("Scene with build index " + buildIndex + " is not registered");
                return;
            }
            foreach (GameObject go in LiveObjectsSnapshot())
            {
                if (!go.destroyed && go.transform.parentTr == null && !go.dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            pendingDestroy.RemoveAll(o => !Object.IsAlive(o));
            Compact();

            bool wasLoading = SceneLoading;
            List<Component> outerDeferred = deferred;
            List<GameObject> outerCreated = createdDuringLoad;
            deferred = new List<Component>();
            createdDuringLoad = new List<GameObject>();
            SceneLoading = true;
            try
            {
                Guard(build);
                // Wiring runs still in loading mode: blank children it makes wake with the scene.
                foreach (GameObject go in createdDuringLoad.ToArray())
                {
                    if (!go.destroyed && go.transform.parentTr == null)
                    {
                        Guard(() => Wiring.Wire(go));
                    }
                }
            }
            finally
            {
                SceneLoading = wasLoading;
            }
            List<Component> myDeferred = deferred;
            List<GameObject> created = createdDuringLoad;
            deferred = outerDeferred;
            createdDuringLoad = outerCreated;

            foreach (GameObject go in created)
            {
                if (go.destroyed || !go.IsLive)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    ActivateComponent(c);
                }
            }
            foreach (Component c in myDeferred)
            {
                ActivateComponent(c);
            }
        }

        static void RunAsyncOperations()
        {
            foreach (AsyncOperation op in asyncOps.ToArray())
            {
                if (op.createdFrame >= Time.frames && op.progressValue == 0f)
                {
                    // Nothing happens on the frame the load was asked for.
                    op.createdFrame = -1;
                    continue;
                }
                if (op.progressValue < 0.9f)
                {
                    // Progress rises by a fixed 0.3 on each Step after the frame of the request,
                    // not with real loading work as in Unity. It goes 0.3, 0.6, then reaches the
                    // 0.9 cap on the third such Step, where it waits for allowSceneActivation as
                    // Unity's does.
                    op.progressValue = Math.Min(0.9f, op.progressValue + 0.3f);
                    if (op.progressValue < 0.9f)
                    {
                        continue;
                    }
                }
                if (op.allowSceneActivation && op.progressValue >= 0.9f)
                {
                    asyncOps.Remove(op);
                    LoadScene(op.sceneIndex);
                    op.progressValue = 1f;
                    op.done = true;
                }
            }
        }

        // ---------------------------------------------------------------- frame

        internal static void Step()
        {
            // Each Step moves time forward by a fixed amount: EngineHost.FrameStep, or 1/60 second
            // when that is not positive. Unity instead measures deltaTime from the real time that
            // has passed between frames.
            float step = EngineHost.FrameStep > 0f ? EngineHost.FrameStep : 1f / 60f;
            Time.frames++;
            Time.frameUnscaledDelta = step;
            Time.frameDelta = step * Time.timeScale;
            Time.unscaledTimeD += step;
            Time.timeD += Time.frameDelta;
            Input.BeginFrame();

            RunStarts();
            // Fixed steps while the fixed clock lags the scaled clock.
            int fixedGuard = 0;
            // Here the catch-up loop stops after 1000 fixed steps in one frame. Unity instead
            // limits how much fixed time one frame may catch up through its Maximum Allowed
            // Timestep setting.
            while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-7 && fixedGuard++ < 1000)
            {
                Time.fixedTimeD += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    RunFixedUpdates();
                    Guard(Physics.Simulate);
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
            RunStarts();
            RunUpdates();
            Coroutines.ResumeUpdate();
            RunInvokes();
            EngineHost.RaiseAfterUpdate();
            RunLateUpdates();
            Coroutines.ResumeEndOfFrame();
            RunPendingDestroys();
            RunAsyncOperations();
            RunScheduled();
            Compact();
        }

        internal static void Quit()
        {
            if (quitDone)
            {
                return;
            }
            quitDone = true;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.awoken || mb.destroyed || !mb.owner.IsLive)
                {
                    continue;
                }
                MethodInfo m = ReflectionCache.Get(mb.GetType()).OnApplicationFocus;
                if (m != null)
                {
                    Call(mb, m, m.GetParameters().Length == 1 ? new object[] { false } : null);
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.awoken || mb.destroyed || !mb.owner.IsLive)
                {
                    continue;
                }
                Call(mb, ReflectionCache.Get(mb.GetType()).OnApplicationQuit, null);
            }
            PlayerPrefs.Save();
        }
    }
}
