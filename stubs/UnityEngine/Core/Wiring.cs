// Part of the engine stand-in: fills the serialized reference fields a placeholder leaves empty, standing in for inspector wiring (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Wiring
    {
        static readonly Dictionary<Type, Type> concreteTypes = new Dictionary<Type, Type>();

        // Every serialized field of a MonoBehaviour in the tree that is still null and whose type derives
        // from UnityEngine.Object gets: the first matching component of the tree (root first, then depth
        // first; GameObject and Transform fields excepted); otherwise, for engine and NGUI types, a new
        // blank child named after the field holding one (an engine asset type gets a blank instance).
        // Arrays and lists of such types left null become empty.
        internal static void Wire(GameObject root)
        {
            if (!Object.IsAlive(root))
            {
                return;
            }
            var tree = new List<GameObject>();
            Collect(root, tree);
            bool savedAssets = PlayerLoop.CreatingAssets;
            PlayerLoop.CreatingAssets = root.isAsset;
            try
            {
                foreach (GameObject go in tree)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && !mb.destroyed)
                        {
                            WireComponent(mb, tree);
                        }
                    }
                }
            }
            finally
            {
                PlayerLoop.CreatingAssets = savedAssets;
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, into);
            }
        }

        static void WireComponent(MonoBehaviour mb, List<GameObject> tree)
        {
            foreach (FieldInfo f in Serialization.SerializedFields(mb.GetType()))
            {
                if (f.Name.StartsWith("<"))
                {
                    continue;
                }
                Type ft = f.FieldType;
                object value = f.GetValue(mb);
                if (value != null)
                {
                    continue;
                }
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    Object found = FindInTree(tree, ft, mb);
                    if (found == null && WantsBlank(ft))
                    {
                        found = CreateBlank(mb.gameObject, f.Name, ft);
                    }
                    if (found != null)
                    {
                        f.SetValue(mb, found);
                    }
                    continue;
                }
                Type element;
                if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                {
                    f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0));
                }
                else if (Serialization.IsListType(ft, out element) && typeof(Object).IsAssignableFrom(element))
                {
                    f.SetValue(mb, Activator.CreateInstance(ft));
                }
            }
        }

        static Object FindInTree(List<GameObject> tree, Type ft, MonoBehaviour self)
        {
            if (ft == typeof(GameObject) || ft == typeof(Transform) || !typeof(Component).IsAssignableFrom(ft))
            {
                return null;
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && !ReferenceEquals(c, self) && ft.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        static bool WantsBlank(Type ft)
        {
            if (ft == typeof(GameObject) || ft == typeof(Transform))
            {
                return true;
            }
            if (ft == typeof(Object) || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour))
            {
                return false;
            }
            return Serialization.IsEngineAssembly(ft) || ft.Assembly.GetName().Name == "NGUI";
        }

        static Object CreateBlank(GameObject holder, string fieldName, Type ft)
        {
            if (typeof(Component).IsAssignableFrom(ft) || ft == typeof(GameObject))
            {
                Type concrete = ft == typeof(GameObject) || ft == typeof(Transform) ? ft : Concrete(ft);
                if (concrete == null)
                {
                    return null;
                }
                var child = new GameObject(fieldName);
                child.wiringBlank = true;
                child.transform.SetParent(holder.transform, false);
                if (ft == typeof(GameObject))
                {
                    return child;
                }
                if (ft == typeof(Transform))
                {
                    return child.transform;
                }
                return child.AddComponent(concrete);
            }
            Type assetType = Concrete(ft);
            if (assetType == null)
            {
                return null;
            }
            try
            {
                var asset = (Object)Activator.CreateInstance(assetType, true);
                asset.name = fieldName;
                return asset;
            }
            catch (Exception)
            {
                return null;
            }
        }

        // A concrete type to stand for an abstract field type (e.g. Collider -> BoxCollider).
        static Type Concrete(Type ft)
        {
            if (!ft.IsAbstract && !ft.IsInterface)
            {
                if (typeof(Component).IsAssignableFrom(ft) || ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    return ft;
                }
                return null;
            }
            Type cached;
            if (concreteTypes.TryGetValue(ft, out cached))
            {
                return cached;
            }
            var candidates = new List<Type>();
            foreach (Type t in ft.Assembly.GetTypes())
            {
                if (!t.IsAbstract && !t.IsInterface && ft.IsAssignableFrom(t) && !t.IsGenericTypeDefinition
                    && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    candidates.Add(t);
                }
            }
            string baseName = ft.Name;
            candidates.Sort((a, b) =>
            {
                int ra = Rank(a.Name, baseName);
                int rb = Rank(b.Name, baseName);
                if (ra != rb)
                {
                    return ra.CompareTo(rb);
                }
                return string.CompareOrdinal(a.Name, b.Name);
            });
            Type chosen = candidates.Count > 0 ? candidates[0] : null;
            concreteTypes[ft] = chosen;
            return chosen;
        }

        static int Rank(string name, string baseName)
        {
            if (name == "Box" + baseName || name == "Mesh" + baseName || name == baseName + "2D")
            {
                return 0;
            }
            return 1;
        }
    }
}
