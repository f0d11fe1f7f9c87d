using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide message hub. Listeners register per MsgType with a Callback of zero, one or two
/// arguments; a broadcast calls every listener of that message in the order they were added.
/// A message carries one signature: every listener and broadcast of it must use the same type
/// arguments. A broadcast with no listener does nothing.
/// </summary>
public static class Messenger
{
    private static Dictionary<MsgType, Delegate> mEventTable = new Dictionary<MsgType, Delegate>();

    /// <summary>
    /// Created with the first listener and kept across scene loads. Its OnLevelWasLoaded does no
    /// cleanup, so listeners stay registered until their owners remove them.
    /// </summary>
    private static MessengerHelper mHelper;

    #region AddListener

    public static void AddListener(MsgType eventType, Callback handler)
    {
        Add(eventType, handler);
    }

    public static void AddListener<T>(MsgType eventType, Callback<T> handler)
    {
        Add(eventType, handler);
    }

    public static void AddListener<T, U>(MsgType eventType, Callback<T, U> handler)
    {
        Add(eventType, handler);
    }

    #endregion

    #region RemoveListener

    public static void RemoveListener(MsgType eventType, Callback handler)
    {
        Remove(eventType, handler);
    }

    public static void RemoveListener<T>(MsgType eventType, Callback<T> handler)
    {
        Remove(eventType, handler);
    }

    public static void RemoveListener<T, U>(MsgType eventType, Callback<T, U> handler)
    {
        Remove(eventType, handler);
    }

    #endregion

    #region Broadcast

    /// <summary>
    /// The listener list is taken when the broadcast starts, so a listener may remove itself (or
    /// add another) while it runs; the change counts from the next broadcast.
    /// </summary>
    public static void Broadcast(MsgType eventType)
    {
        Delegate d = GetListeners(eventType);
        if (d == null)
        {
            return;
        }

        Callback callback = d as Callback;
        if (callback == null)
        {
            LogSignatureError(eventType, d, typeof(Callback));
            return;
        }
        callback();
    }

    public static void Broadcast<T>(MsgType eventType, T arg1)
    {
        Delegate d = GetListeners(eventType);
        if (d == null)
        {
            return;
        }

        Callback<T> callback = d as Callback<T>;
        if (callback == null)
        {
            LogSignatureError(eventType, d, typeof(Callback<T>));
            return;
        }
        callback(arg1);
    }

    public static void Broadcast<T, U>(MsgType eventType, T arg1, U arg2)
    {
        Delegate d = GetListeners(eventType);
        if (d == null)
        {
            return;
        }

        Callback<T, U> callback = d as Callback<T, U>;
        if (callback == null)
        {
            LogSignatureError(eventType, d, typeof(Callback<T, U>));
            return;
        }
        callback(arg1, arg2);
    }

    #endregion

    private static Delegate GetListeners(MsgType eventType)
    {
        Delegate d;
        if (mEventTable.TryGetValue(eventType, out d))
        {
            return d;
        }
        return null;
    }

    /// <summary>
    /// Adding the same handler twice makes it run twice per broadcast, so owners pair every add
    /// with a remove.
    /// </summary>
    private static void Add(MsgType eventType, Delegate handler)
    {
        if (handler == null)
        {
            return;
        }

        EnsureHelper();

        Delegate d = GetListeners(eventType);
        if (d != null && d.GetType() != handler.GetType())
        {
            LogSignatureError(eventType, d, handler.GetType());
            return;
        }
        mEventTable[eventType] = Delegate.Combine(d, handler);
    }

    /// <summary>
    /// Removing a handler that is not registered does nothing. The entry is dropped once its last
    /// listener is gone.
    /// </summary>
    private static void Remove(MsgType eventType, Delegate handler)
    {
        Delegate d = GetListeners(eventType);
        if (handler == null || d == null)
        {
            return;
        }

        if (d.GetType() != handler.GetType())
        {
            LogSignatureError(eventType, d, handler.GetType());
            return;
        }

        d = Delegate.Remove(d, handler);
        if (d == null)
        {
            mEventTable.Remove(eventType);
        }
        else
        {
            mEventTable[eventType] = d;
        }
    }

    private static void EnsureHelper()
    {
        if (mHelper == null)
        {
            mHelper = new GameObject("MessengerHelper").AddComponent<MessengerHelper>();
        }
    }

    private static void LogSignatureError(MsgType eventType, Delegate registered, Type requested)
    {
        Debug.LogError(string.Format("Messenger: {0} carries {1}, but {2} was used with it",
            eventType, TypeName(registered.GetType()), TypeName(requested)));
    }

    /// <summary>
    /// Callback&lt;Int32&gt; rather than Callback`1.
    /// </summary>
    private static string TypeName(Type type)
    {
        if (!type.IsGenericType)
        {
            return type.Name;
        }

        Type[] arguments = type.GetGenericArguments();
        string[] names = new string[arguments.Length];
        for (int i = 0; i < arguments.Length; i++)
        {
            names[i] = arguments[i].Name;
        }
        return type.Name.Substring(0, type.Name.IndexOf('`')) + "<" + string.Join(", ", names) + ">";
    }
}
