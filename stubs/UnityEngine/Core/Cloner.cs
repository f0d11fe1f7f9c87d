// Part of the engine stand-in: Object.Instantiate, cloning a GameObject tree with its serialized state (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const int MaxDepth = 10;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcRoot = original as GameObject;
            if (srcRoot == null && original is Component comp)
            {
                srcRoot = comp.gameObject;
            }
            if (srcRoot == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            bool savedAssets = PlayerLoop.CreatingAssets;
            PlayerLoop.CreatingAssets = false;
            GameObject cloneRoot;
            try
            {
                cloneRoot = CloneTree(srcRoot, null, map, pairs);
            }
            finally
            {
                PlayerLoop.CreatingAssets = savedAssets;
            }
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyComponent(p.Key, p.Value, map);
            }
            cloneRoot.name = srcRoot.name + "(Clone)";

            Transform src = srcRoot.transform;
            Transform dst = cloneRoot.transform;
            if (parent != null)
            {
                dst.SetParentRaw(parent);
                if (position.HasValue)
                {
                    dst.position = position.Value;
                    dst.rotation = rotation ?? Quaternion.identity;
                }
                else if (worldSpace)
                {
                    dst.position = src.position;
                    dst.rotation = src.rotation;
                }
            }
            else
            {
                dst.position = position ?? src.position;
                dst.rotation = rotation ?? src.rotation;
            }

            if (cloneRoot.IsLive)
            {
                PlayerLoop.ActivateTree(cloneRoot);
            }
            Object result;
            return map.TryGetValue(original, out result) ? result : cloneRoot;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, false);
            go.SetActiveSelfRaw(src.activeSelf);
            go.tag = src.tag;
            go.layer = src.layer;
            go.wiringBlank = src.wiringBlank;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            if (parent != null)
            {
                t.SetParentRaw(parent);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = go.CreateComponentRaw(c.GetType());
                if (copy != null)
                {
                    map[c] = copy;
                    pairs.Add(new KeyValuePair<Component, Component>(c, copy));
                }
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                CloneTree(child.gameObject, t, map, pairs);
            }
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serialization.SerializedFields(src.GetType()))
            {
                object value = f.GetValue(src);
                f.SetValue(dst, CopyValue(value, f.FieldType, map, 0));
            }
        }

        static bool HoldsDelegates(Type t)
        {
            Type element;
            if (t.IsArray)
            {
                t = t.GetElementType();
            }
            else if (Serialization.IsListType(t, out element))
            {
                t = element;
            }
            return typeof(Delegate).IsAssignableFrom(t);
        }

        internal static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                Object mapped;
                return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
            {
                return value;
            }
            if (depth > MaxDepth)
            {
                return null;
            }
            if (value is Array array)
            {
                Type element = t.GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), element, map, depth + 1), i);
                }
                return copy;
            }
            Type listElement;
            if (Serialization.IsListType(t, out listElement))
            {
                var source = (IList)value;
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in source)
                {
                    copy.Add(CopyValue(item, listElement, map, depth + 1));
                }
                return copy;
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return null;
            }
            bool engineType = Serialization.IsEngineAssembly(t);
            if (t.IsValueType && engineType)
            {
                return value;
            }
            if (!engineType && !Serialization.IsSerializableType(t))
            {
                return null;
            }
            // Serializable class or struct: a new instance with its fields copied the same way.
            object result = t.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(t);
            if (!t.IsValueType)
            {
                ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null)
                {
                    try
                    {
                        result = ctor.Invoke(null);
                    }
                    catch (TargetInvocationException)
                    {
                        result = RuntimeHelpers.GetUninitializedObject(t);
                    }
                }
            }
            FieldInfo[] fields = engineType ? Serialization.AllFields(t) : Serialization.SerializedFields(t);
            foreach (FieldInfo f in fields)
            {
                if (f.IsStatic || (engineType && HoldsDelegates(f.FieldType)))
                {
                    continue;
                }
                f.SetValue(result, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
            }
            return result;
        }
    }
}
