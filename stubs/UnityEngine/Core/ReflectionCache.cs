// Part of the engine stand-in: finds the message methods of game scripts by name, once per type (engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class LifecycleMethods
    {
        public MethodInfo Awake;
        public MethodInfo OnEnable;
        public MethodInfo Start;
        public MethodInfo Update;
        public MethodInfo LateUpdate;
        public MethodInfo FixedUpdate;
        public MethodInfo OnDisable;
        public MethodInfo OnDestroy;
        public MethodInfo OnApplicationFocus;
        public MethodInfo OnApplicationPause;
        public MethodInfo OnApplicationQuit;
        public MethodInfo OnCollisionEnter;
        public MethodInfo OnCollisionStay;
        public MethodInfo OnCollisionExit;
        public MethodInfo OnTriggerEnter;
        public MethodInfo OnTriggerStay;
        public MethodInfo OnTriggerExit;
    }

    internal static class ReflectionCache
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, LifecycleMethods> lifecycle = new Dictionary<Type, LifecycleMethods>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<(Type, string), MethodInfo> messageTargets = new Dictionary<(Type, string), MethodInfo>();

        public static LifecycleMethods Get(Type type)
        {
            LifecycleMethods lm;
            if (lifecycle.TryGetValue(type, out lm))
            {
                return lm;
            }
            lm = new LifecycleMethods
            {
                Awake = FindMessage(type, "Awake", 0),
                OnEnable = FindMessage(type, "OnEnable", 0),
                Start = FindMessage(type, "Start", 0),
                Update = FindMessage(type, "Update", 0),
                LateUpdate = FindMessage(type, "LateUpdate", 0),
                FixedUpdate = FindMessage(type, "FixedUpdate", 0),
                OnDisable = FindMessage(type, "OnDisable", 0),
                OnDestroy = FindMessage(type, "OnDestroy", 0),
                OnApplicationFocus = FindMessage(type, "OnApplicationFocus", 1) ?? FindMessage(type, "OnApplicationFocus", 0),
                OnApplicationPause = FindMessage(type, "OnApplicationPause", 1) ?? FindMessage(type, "OnApplicationPause", 0),
                OnApplicationQuit = FindMessage(type, "OnApplicationQuit", 0),
                OnCollisionEnter = FindMessage(type, "OnCollisionEnter", 1) ?? FindMessage(type, "OnCollisionEnter", 0),
                OnCollisionStay = FindMessage(type, "OnCollisionStay", 1) ?? FindMessage(type, "OnCollisionStay", 0),
                OnCollisionExit = FindMessage(type, "OnCollisionExit", 1) ?? FindMessage(type, "OnCollisionExit", 0),
                OnTriggerEnter = FindMessage(type, "OnTriggerEnter", 1) ?? FindMessage(type, "OnTriggerEnter", 0),
                OnTriggerStay = FindMessage(type, "OnTriggerStay", 1) ?? FindMessage(type, "OnTriggerStay", 0),
                OnTriggerExit = FindMessage(type, "OnTriggerExit", 1) ?? FindMessage(type, "OnTriggerExit", 0),
            };
            lifecycle[type] = lm;
            return lm;
        }

        // A script message: declared on the script's own classes (not on the engine's MonoBehaviour
        // chain), most derived first, with the given parameter count.
        static MethodInfo FindMessage(Type type, string name, int paramCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // Any instance method by name and parameter count (Invoke, StartCoroutine(string)).
        public static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        // SendMessage target: a method with that name taking one parameter or none.
        public static MethodInfo FindMessageTarget(Type type, string name, object value)
        {
            MethodInfo one = FindMethod(type, name, 1);
            if (one != null)
            {
                Type p = one.GetParameters()[0].ParameterType;
                if (value == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(value))
                {
                    return one;
                }
            }
            MethodInfo none = FindMethod(type, name, 0);
            if (none != null)
            {
                return none;
            }
            return one;
        }
    }

    internal static class Messages
    {
        // Calls methodName on every MonoBehaviour of the object (disabled ones included, as Unity does).
        public static bool Send(GameObject go, string methodName, object value)
        {
            if (go == null || go.destroyed || !go.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                {
                    continue;
                }
                MethodInfo m = ReflectionCache.FindMessageTarget(mb.GetType(), methodName, value);
                if (m == null)
                {
                    continue;
                }
                received = true;
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    Type p = m.GetParameters()[0].ParameterType;
                    if (value == null || p.IsInstanceOfType(value))
                    {
                        args = new[] { value };
                    }
                    else
                    {
                        try
                        {
                            args = new[] { Convert.ChangeType(value, p) };
                        }
                        catch (Exception)
                        {
                            Debug.LogError("SendMessage " + methodName + ": argument " + value + " does not fit " + p.Name);
                            continue;
                        }
                    }
                }
                PlayerLoop.Call(mb, m, args);
            }
            // Unity's SendMessage by default uses RequireReceiver and logs an error when no
            // component has the method. Here a missing receiver only makes the result false and
            // nothing is logged.
            return received;
        }
    }
}
