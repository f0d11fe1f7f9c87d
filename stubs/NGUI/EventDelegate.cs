// Stand-in for NGUI's EventDelegate (library not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// A call wired in the inspector: a method of a MonoBehaviour, found by name through reflection
/// (public or not), with parameter values.
/// </summary>
[Serializable]
public class EventDelegate
{
    /// <summary>
    /// One argument of the call.
    /// </summary>
    [Serializable]
    public class Parameter
    {
        public object value;

        public Parameter()
        {
        }

        public Parameter(object value)
        {
            this.value = value;
        }
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters;

    public EventDelegate()
    {
    }

    /// <summary>
    /// Wires target.methodName; parameters gets one empty slot per argument of that method.
    /// </summary>
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
        MethodInfo method = FindMethod(-1);
        int count = method != null ? method.GetParameters().Length : 0;
        parameters = new Parameter[count];
        for (int i = 0; i < count; i++)
        {
            parameters[i] = new Parameter();
        }
    }

    /// <summary>
    /// Calls the method with the parameter values, converted to the argument types. False when
    /// the target is gone or has no such method. An exception of the method reaches the caller.
    /// </summary>
    public bool Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return false;
        }
        MethodInfo method = FindMethod(parameters != null ? parameters.Length : 0);
        if (method == null)
        {
            Debug.LogError("Could not find method '" + methodName + "' on " + target.GetType().Name);
            return false;
        }
        ParameterInfo[] infos = method.GetParameters();
        object[] args = new object[infos.Length];
        for (int i = 0; i < infos.Length; i++)
        {
            object value = parameters != null && i < parameters.Length && parameters[i] != null ? parameters[i].value : null;
            args[i] = ConvertTo(value, infos[i].ParameterType);
        }
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
        }
        return true;
    }

    /// <summary>
    /// Executes every delegate of the list in order. One that throws is reported like any game
    /// callback and the rest still run; delegates the calls remove or add are followed.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try
                {
                    del.Execute();
                }
                catch (Exception e)
                {
                    Report(e);
                }
                if (i >= list.Count)
                {
                    break;
                }
                if (list[i] != del)
                {
                    continue;
                }
            }
            i++;
        }
    }

    internal static void Report(Exception e)
    {
        EngineHost.ExceptionCount++;
        Console.Error.WriteLine("Exception: " + e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
    }

    /// <summary>
    /// The instance method named methodName on the target's class or its bases, preferring one
    /// taking <paramref name="argumentCount"/> arguments (-1: any).
    /// </summary>
    private MethodInfo FindMethod(int argumentCount)
    {
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return null;
        }
        MethodInfo fallback = null;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(flags))
            {
                if (method.Name != methodName)
                {
                    continue;
                }
                if (argumentCount < 0 || method.GetParameters().Length == argumentCount)
                {
                    return method;
                }
                if (fallback == null)
                {
                    fallback = method;
                }
            }
        }
        return fallback;
    }

    private static object ConvertTo(object value, Type type)
    {
        if (value == null)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        if (type.IsInstanceOfType(value))
        {
            return value;
        }
        if (type.IsEnum)
        {
            return value is string name ? Enum.Parse(type, name) : Enum.ToObject(type, Convert.ToInt64(value));
        }
        if (type == typeof(string))
        {
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (value is IConvertible)
        {
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (typeof(IConvertible).IsAssignableFrom(type))
        {
            // A value in some other shape (e.g. a parsed JSON node): go through its text.
            return Convert.ChangeType(value.ToString(), type, System.Globalization.CultureInfo.InvariantCulture);
        }
        return value;
    }
}
