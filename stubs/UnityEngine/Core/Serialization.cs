// Part of the engine stand-in: which fields count as serialized, as Unity's inspector sees them (engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> allFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        internal static bool IsEngineAssembly(Type t)
        {
            return t.Assembly == engineAssembly;
        }

        internal static bool IsGameAssembly(Type t)
        {
            return t.Assembly.GetName().Name == "Game";
        }

        // Public or [SerializeField], not static, not readonly, not [NonSerialized]; base classes included.
        // For the stand-in libraries (not the game), auto-property backing fields also count, so state a
        // stand-in keeps in { get; set; } properties survives Instantiate.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            if (serializedFields.TryGetValue(type, out result))
            {
                return result;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
#pragma warning disable SYSLIB0050
                    bool nonSerialized = f.IsNotSerialized;
#pragma warning restore SYSLIB0050
                    if (f.IsInitOnly || f.IsLiteral || nonSerialized)
                    {
                        continue;
                    }
                    bool marked = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if (!marked && !IsGameAssembly(t) && f.IsDefined(typeof(CompilerGeneratedAttribute), false)
                        && f.Name.StartsWith("<") && f.Name.EndsWith(">k__BackingField"))
                    {
                        string propName = f.Name.Substring(1, f.Name.IndexOf('>') - 1);
                        PropertyInfo p = t.GetProperty(propName, Declared);
                        marked = p != null && p.GetMethod != null && p.GetMethod.IsPublic && p.SetMethod != null && p.SetMethod.IsPublic;
                    }
                    if (marked && IsSerializableType(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            serializedFields[type] = result;
            return result;
        }

        internal static FieldInfo[] AllFields(Type type)
        {
            FieldInfo[] result;
            if (allFields.TryGetValue(type, out result))
            {
                return result;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (!f.IsLiteral)
                    {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            allFields[type] = result;
            return result;
        }

        internal static bool IsListType(Type t, out Type element)
        {
            element = null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                element = t.GetGenericArguments()[0];
                return true;
            }
            return false;
        }

        internal static bool IsSerializableType(Type t)
        {
            // decimal counts as serializable in this stub, though Unity does not serialize decimal
            // fields.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface || t == typeof(object))
            {
                return false;
            }
            if (t.IsArray)
            {
                // A jagged array such as int[][] passes here, because the element array is checked
                // by the same rule. Unity serializes neither arrays of arrays nor lists of lists.
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            Type element;
            if (IsListType(t, out element))
            {
                return IsSerializableType(element);
            }
            if (t.IsGenericType && IsSystemType(t))
            {
                return false;
            }
            // Every type from the engine's own assembly counts here without needing
            // [Serializable], whereas Unity serializes only its listed built-in types, such as
            // Vector3 or Color.
            if (IsEngineAssembly(t))
            {
                return true;
            }
            if (IsSystemType(t))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsSystemType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns == "System" || ns.StartsWith("System.") || ns.StartsWith("Microsoft.");
        }
    }
}
