// Part of the engine stand-in: builds a prefab asset from a JSON placeholder file of Resources (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static readonly HashSet<string> scannedAssemblies = new HashSet<string>();
        static readonly Dictionary<string, List<Type>> typesByShortName = new Dictionary<string, List<Type>>();
        static readonly Dictionary<string, Type> typesByFullName = new Dictionary<string, Type>();

        sealed class Pending
        {
            public object target;
            public JsonElement props;
        }

        internal static GameObject Load(string file, string rootName)
        {
            JsonDocument doc;
            try
            {
                var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
                doc = JsonDocument.Parse(File.ReadAllText(file), options);
            }
            catch (Exception e)
            {
                Debug.LogError("Prefab placeholder " + file + " is not valid JSON: " + e.Message);
                return null;
            }
            bool savedAssets = PlayerLoop.CreatingAssets;
            PlayerLoop.CreatingAssets = true;
            try
            {
                var pending = new List<Pending>();
                // Unity stores links inside a prefab as serialized object references. Here they
                // are "@path" strings resolved against the built hierarchy. So the whole tree is
                // built first and members are set only afterwards; otherwise a reference to a
                // child listed later in the file would find no such child.
                GameObject root = BuildNode(doc.RootElement, Path.GetFileNameWithoutExtension(file), null, pending);
                foreach (Pending p in pending)
                {
                    ApplyMembers(p.target, p.props, root, file);
                }
                Wiring.Wire(root);
                return root;
            }
            finally
            {
                PlayerLoop.CreatingAssets = savedAssets;
            }
        }

        static GameObject BuildNode(JsonElement node, string fallbackName, Transform parent, List<Pending> pending)
        {
            string name = fallbackName;
            JsonElement v;
            if (parent != null && node.TryGetProperty("name", out v) && v.ValueKind == JsonValueKind.String)
            {
                name = v.GetString();
            }
            var go = new GameObject(name, true);
            if (parent != null)
            {
                go.transform.SetParentRaw(parent);
            }
            if (node.TryGetProperty("tag", out v) && v.ValueKind == JsonValueKind.String)
            {
                go.tag = v.GetString();
            }
            if (node.TryGetProperty("layer", out v))
            {
                go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayerOrAdd(v.GetString());
            }
            if (node.TryGetProperty("active", out v) && (v.ValueKind == JsonValueKind.False || v.ValueKind == JsonValueKind.True))
            {
                go.SetActiveSelfRaw(v.GetBoolean());
            }
            if (node.TryGetProperty("position", out v))
            {
                go.transform.localPosition = ReadVector3(v, Vector3.zero);
            }
            if (node.TryGetProperty("euler", out v))
            {
                go.transform.localRotation = Quaternion.Euler(ReadVector3(v, Vector3.zero));
            }
            if (node.TryGetProperty("scale", out v))
            {
                go.transform.localScale = ReadVector3(v, Vector3.one);
            }
            if (node.TryGetProperty("components", out v) && v.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement entry in v.EnumerateArray())
                {
                    string typeName = null;
                    if (entry.ValueKind == JsonValueKind.String)
                    {
                        typeName = entry.GetString();
                    }
                    else if (entry.ValueKind == JsonValueKind.Object && entry.TryGetProperty("type", out JsonElement t))
                    {
                        typeName = t.GetString();
                    }
                    Type type = FindType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogError("Prefab " + go.transform.root.name + ": unknown component type '" + typeName + "'");
                        continue;
                    }
                    Component c = type == typeof(Transform) ? go.transform : go.GetComponent(type) != null && IsEngineSingleton(type) ? go.GetComponent(type) : go.AddComponent(type);
                    if (c != null && entry.ValueKind == JsonValueKind.Object)
                    {
                        pending.Add(new Pending { target = c, props = entry });
                    }
                }
            }
            if (node.TryGetProperty("children", out v) && v.ValueKind == JsonValueKind.Array)
            {
                int index = 0;
                foreach (JsonElement child in v.EnumerateArray())
                {
                    BuildNode(child, "Child" + index, go.transform, pending);
                    index++;
                }
            }
            return go;
        }

        // Components added by RequireComponent are reused rather than doubled.
        static bool IsEngineSingleton(Type type)
        {
            return Serialization.IsEngineAssembly(type) && !typeof(MonoBehaviour).IsAssignableFrom(type);
        }

        static Vector3 ReadVector3(JsonElement v, Vector3 fallback)
        {
            if (v.ValueKind != JsonValueKind.Array)
            {
                return fallback;
            }
            float[] n = ReadFloats(v);
            return new Vector3(n.Length > 0 ? n[0] : fallback.x, n.Length > 1 ? n[1] : fallback.y, n.Length > 2 ? n[2] : fallback.z);
        }

        static float[] ReadFloats(JsonElement v)
        {
            var list = new List<float>();
            foreach (JsonElement e in v.EnumerateArray())
            {
                list.Add(e.ValueKind == JsonValueKind.Number ? e.GetSingle() : 0f);
            }
            return list.ToArray();
        }

        // ---------------------------------------------------------------- members

        static void ApplyMembers(object target, JsonElement props, GameObject root, string file)
        {
            foreach (JsonProperty p in props.EnumerateObject())
            {
                if (p.Name == "type" && target is Component)
                {
                    continue;
                }
                try
                {
                    SetMember(target, p.Name, p.Value, root);
                }
                catch (Exception e)
                {
                    Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    Debug.LogError("Prefab " + Path.GetFileName(file) + ": cannot set " + target.GetType().Name + "." + p.Name + ": " + inner.Message);
                }
            }
        }

        static void SetMember(object target, string name, JsonElement value, GameObject root)
        {
            Type type = target.GetType();
            FieldInfo field = FindField(type, name, false) ?? FindField(type, name, true);
            PropertyInfo prop = null;
            if (field == null)
            {
                prop = FindProperty(type, name, false) ?? FindProperty(type, name, true);
            }
            if (field == null && prop == null)
            {
                Debug.LogWarning("Prefab placeholder: " + type.Name + " has no field or settable property '" + name + "'");
                return;
            }
            Type memberType = field != null ? field.FieldType : prop.PropertyType;
            object converted = Convert(value, memberType, root);
            if (field != null)
            {
                field.SetValue(target, converted);
            }
            else
            {
                prop.SetValue(target, converted);
            }
        }

        static FieldInfo FindField(Type type, string name, bool ignoreCase)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsLiteral && string.Equals(f.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                    {
                        return f;
                    }
                }
            }
            return null;
        }

        static PropertyInfo FindProperty(Type type, string name, bool ignoreCase)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (PropertyInfo p in t.GetProperties(Members | BindingFlags.DeclaredOnly))
                {
                    if (p.SetMethod != null && p.GetIndexParameters().Length == 0
                        && string.Equals(p.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                    {
                        return p;
                    }
                }
            }
            return null;
        }

        // ---------------------------------------------------------------- values

        internal static object Convert(JsonElement v, Type target, GameObject root)
        {
            Type nullable = Nullable.GetUnderlyingType(target);
            if (nullable != null)
            {
                if (v.ValueKind == JsonValueKind.Null)
                {
                    return null;
                }
                target = nullable;
            }
            switch (v.ValueKind)
            {
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return target.IsValueType ? Activator.CreateInstance(target) : null;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return ConvertScalar(v.GetBoolean(), target);
                case JsonValueKind.Number:
                    if (target.IsEnum)
                    {
                        return Enum.ToObject(target, v.GetInt64());
                    }
                    if (target == typeof(string))
                    {
                        return v.GetRawText();
                    }
                    return ConvertScalar(v.GetDouble(), target);
                case JsonValueKind.String:
                    return ConvertString(v.GetString(), target, root);
                case JsonValueKind.Array:
                    return ConvertArray(v, target, root);
                case JsonValueKind.Object:
                    return ConvertObject(v, target, root);
            }
            return null;
        }

        static object ConvertScalar(object value, Type target)
        {
            if (target == typeof(object))
            {
                return value;
            }
            if (target == typeof(string))
            {
                return System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        static object ConvertString(string s, Type target, GameObject root)
        {
            if (target == typeof(string) || target == typeof(object) && !s.StartsWith("@") && !s.StartsWith("res:"))
            {
                return s;
            }
            if (target.IsEnum)
            {
                return Enum.Parse(target, s.Replace('|', ','), true);
            }
            if (s.StartsWith("res:"))
            {
                Type loadType = typeof(Object).IsAssignableFrom(target) ? target : typeof(Object);
                Object loaded = Resources.Load(s.Substring(4), loadType);
                if (loaded == null)
                {
                    Debug.LogWarning("Prefab placeholder: " + s + " not found");
                }
                return loaded;
            }
            if (s.StartsWith("@"))
            {
                return ResolveReference(s.Substring(1), target, root);
            }
            if (target == typeof(char))
            {
                return s.Length > 0 ? s[0] : '\0';
            }
            if (target.IsPrimitive || target == typeof(decimal))
            {
                return System.Convert.ChangeType(s, target, CultureInfo.InvariantCulture);
            }
            throw new FormatException("string '" + s + "' does not fit " + target.Name);
        }

        // "@path" / "@path:TypeName": the child at that slash path of the prefab root ("" = root).
        static object ResolveReference(string spec, Type target, GameObject root)
        {
            string path = spec;
            string typeName = null;
            int colon = spec.IndexOf(':');
            if (colon >= 0)
            {
                path = spec.Substring(0, colon);
                typeName = spec.Substring(colon + 1);
            }
            Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
            if (t == null)
            {
                throw new ArgumentException("no child '" + path + "' in prefab " + root.name);
            }
            GameObject go = t.gameObject;
            if (!string.IsNullOrEmpty(typeName))
            {
                Component named = null;
                foreach (Component c in go.components)
                {
                    if (TypeNameMatches(c.GetType(), typeName))
                    {
                        named = c;
                        break;
                    }
                }
                if (named == null)
                {
                    throw new ArgumentException("no component " + typeName + " on '" + path + "' in prefab " + root.name);
                }
                return FitReference(named, target, spec);
            }
            if (target == typeof(GameObject) || target == typeof(Object) || target == typeof(object))
            {
                return go;
            }
            if (target == typeof(Transform))
            {
                return go.transform;
            }
            Component found = go.GetComponent(target);
            if (found == null)
            {
                throw new ArgumentException("no " + target.Name + " on '" + path + "' in prefab " + root.name);
            }
            return found;
        }

        static bool TypeNameMatches(Type type, string typeName)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.Name == typeName || t.FullName == typeName)
                {
                    return true;
                }
            }
            return false;
        }

        static object FitReference(Component c, Type target, string spec)
        {
            if (target.IsInstanceOfType(c))
            {
                return c;
            }
            if (target == typeof(GameObject))
            {
                return c.gameObject;
            }
            if (target == typeof(Transform))
            {
                return c.transform;
            }
            throw new ArgumentException("@" + spec + " is a " + c.GetType().Name + ", not a " + target.Name);
        }

        static object ConvertArray(JsonElement v, Type target, GameObject root)
        {
            if (target == typeof(Vector2) || target == typeof(Vector3) || target == typeof(Vector4) || target == typeof(Quaternion)
                || target == typeof(Color) || target == typeof(Color32) || target == typeof(Rect))
            {
                float[] n = ReadFloats(v);
                float Get(int i, float d) => n.Length > i ? n[i] : d;
                if (target == typeof(Vector2))
                {
                    return new Vector2(Get(0, 0f), Get(1, 0f));
                }
                if (target == typeof(Vector3))
                {
                    return new Vector3(Get(0, 0f), Get(1, 0f), Get(2, 0f));
                }
                if (target == typeof(Vector4))
                {
                    return new Vector4(Get(0, 0f), Get(1, 0f), Get(2, 0f), Get(3, 0f));
                }
                if (target == typeof(Quaternion))
                {
                    // Unity serializes a Quaternion as its x, y, z, w components, but this loader
                    // passes the array to Quaternion.Euler. So [0, 90, 0] is taken as Euler angles
                    // rather than as quaternion components, and a fourth number is ignored.
                    return Quaternion.Euler(Get(0, 0f), Get(1, 0f), Get(2, 0f));
                }
                if (target == typeof(Color))
                {
                    return new Color(Get(0, 0f), Get(1, 0f), Get(2, 0f), Get(3, 1f));
                }
                if (target == typeof(Color32))
                {
                    return new Color32((byte)Get(0, 0f), (byte)Get(1, 0f), (byte)Get(2, 0f), (byte)Get(3, 255f));
                }
                return new Rect(Get(0, 0f), Get(1, 0f), Get(2, 0f), Get(3, 0f));
            }
            if (target.IsArray)
            {
                Type element = target.GetElementType();
                var items = new List<object>();
                foreach (JsonElement e in v.EnumerateArray())
                {
                    items.Add(Convert(e, element, root));
                }
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            Type listElement = ListElement(target);
            if (listElement != null)
            {
                Type concrete = target.IsInterface || target.IsAbstract ? typeof(List<>).MakeGenericType(listElement) : target;
                var list = (IList)Activator.CreateInstance(concrete);
                foreach (JsonElement e in v.EnumerateArray())
                {
                    list.Add(Convert(e, listElement, root));
                }
                return list;
            }
            if (target == typeof(object))
            {
                var list = new List<object>();
                foreach (JsonElement e in v.EnumerateArray())
                {
                    list.Add(Convert(e, typeof(object), root));
                }
                return list.ToArray();
            }
            throw new FormatException("a JSON array does not fit " + target.Name);
        }

        static Type ListElement(Type t)
        {
            if (t.IsGenericType)
            {
                Type def = t.GetGenericTypeDefinition();
                if (def == typeof(List<>) || def == typeof(IList<>) || def == typeof(ICollection<>) || def == typeof(IEnumerable<>))
                {
                    return t.GetGenericArguments()[0];
                }
            }
            return null;
        }

        static object ConvertObject(JsonElement v, Type target, GameObject root)
        {
            if (target.IsGenericType && target.GetGenericTypeDefinition() == typeof(Dictionary<,>) && target.GetGenericArguments()[0] == typeof(string))
            {
                var dict = (IDictionary)Activator.CreateInstance(target);
                Type valueType = target.GetGenericArguments()[1];
                foreach (JsonProperty p in v.EnumerateObject())
                {
                    dict[p.Name] = Convert(p.Value, valueType, root);
                }
                return dict;
            }
            if (target.IsAbstract || target.IsInterface || typeof(Component).IsAssignableFrom(target) || target == typeof(GameObject))
            {
                throw new FormatException("a JSON object does not fit " + target.Name);
            }
            object instance = target.IsValueType
                ? Activator.CreateInstance(target)
                : Activator.CreateInstance(target, true);
            foreach (JsonProperty p in v.EnumerateObject())
            {
                SetMember(instance, p.Name, p.Value, root);
            }
            return instance;
        }

        // ---------------------------------------------------------------- types

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Type t;
            if (typeCache.TryGetValue(name, out t))
            {
                return t;
            }
            t = Lookup(name);
            if (t == null)
            {
                ScanAssemblies();
                t = Lookup(name);
            }
            if (t != null)
            {
                typeCache[name] = t;
            }
            return t;
        }

        static Type Lookup(string name)
        {
            Type t;
            if (typesByFullName.TryGetValue(name, out t))
            {
                return t;
            }
            List<Type> candidates;
            if (!typesByShortName.TryGetValue(name, out candidates) || candidates.Count == 0)
            {
                return null;
            }
            // Prefer components, then the game's own types.
            Type best = null;
            int bestScore = int.MinValue;
            foreach (Type c in candidates)
            {
                int score = 0;
                if (typeof(Component).IsAssignableFrom(c))
                {
                    score += 4;
                }
                if (Serialization.IsGameAssembly(c))
                {
                    score += 2;
                }
                if (string.IsNullOrEmpty(c.Namespace))
                {
                    score += 1;
                }
                if (score > bestScore)
                {
                    best = c;
                    bestScore = score;
                }
            }
            return best;
        }

        static void ScanAssemblies()
        {
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                string an = a.GetName().Name ?? "";
                if (a.IsDynamic || an.StartsWith("System") || an.StartsWith("Microsoft") || an == "mscorlib" || an == "netstandard"
                    || an.StartsWith("xunit") || scannedAssemblies.Contains(an))
                {
                    continue;
                }
                scannedAssemblies.Add(an);
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, x => x != null);
                }
                foreach (Type type in types)
                {
                    if (type.FullName == null || type.IsGenericTypeDefinition)
                    {
                        continue;
                    }
                    typesByFullName[type.FullName] = type;
                    List<Type> list;
                    if (!typesByShortName.TryGetValue(type.Name, out list))
                    {
                        list = new List<Type>();
                        typesByShortName[type.Name] = list;
                    }
                    list.Add(type);
                }
                foreach (AssemblyName reference in a.GetReferencedAssemblies())
                {
                    string rn = reference.Name ?? "";
                    if (scannedAssemblies.Contains(rn) || rn.StartsWith("System") || rn.StartsWith("Microsoft") || rn == "mscorlib" || rn == "netstandard")
                    {
                        continue;
                    }
                    try
                    {
                        queue.Enqueue(Assembly.Load(reference));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
