// Stand-in for Unity's Resources: loads the placeholder files of the Resources folder (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        /// <summary>
        /// Only these five extensions are read as text here, while Unity also imports .html, .htm,
        /// .yaml and .fnt files as TextAsset.
        /// </summary>
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };
        static readonly string[] audioExtensions = { ".wav", ".mp3", ".ogg" };

        enum Kind
        {
            Prefab,
            Text,
            Audio
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            Type type = systemTypeInstance ?? typeof(Object);
            foreach (Kind kind in KindsFor(type))
            {
                Object asset = LoadKind(path, kind);
                if (asset == null)
                {
                    continue;
                }
                Object result = Convert(asset, type);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // In this stub no asset is unloaded and the operation comes back already finished at
            // full progress, unlike Unity, which frees unreferenced assets in the background.
            return new AsyncOperation { progressValue = 1f, done = true };
        }

        static IEnumerable<Kind> KindsFor(Type type)
        {
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                yield return Kind.Text;
            }
            else if (typeof(AudioClip).IsAssignableFrom(type))
            {
                yield return Kind.Audio;
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                yield return Kind.Prefab;
            }
            else
            {
                // For a general type only prefabs, text and audio are searched in this stub, so
                // other assets such as textures or materials give null, while Unity loads any
                // asset type found at the path.
                yield return Kind.Prefab;
                yield return Kind.Text;
                yield return Kind.Audio;
            }
        }

        static Object Convert(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            if (go != null)
            {
                if (type == typeof(Transform))
                {
                    return go.transform;
                }
                if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
                {
                    return go.GetComponent(type);
                }
            }
            return null;
        }

        // Finds Resources/<path><ext>, exact name first, then ignoring case.
        internal static string FindFile(string path, string[] extensions)
        {
            string root = EngineHost.ResourcesPath;
            foreach (string ext in extensions)
            {
                string candidate = Path.Combine(root, path + ext);
                if (File.Exists(candidate))
                {
                    return candidate;
                }
            }
            string dir = Path.GetDirectoryName(Path.Combine(root, path));
            string name = Path.GetFileName(path);
            if (dir == null || !Directory.Exists(dir))
            {
                dir = FindDirectoryIgnoringCase(root, Path.GetDirectoryName(path));
                if (dir == null)
                {
                    return null;
                }
            }
            foreach (string f in Directory.GetFiles(dir))
            {
                string ext = Path.GetExtension(f);
                if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)
                    && Array.Exists(extensions, e => string.Equals(e, ext, StringComparison.OrdinalIgnoreCase)))
                {
                    return f;
                }
            }
            return null;
        }

        static string FindDirectoryIgnoringCase(string root, string relative)
        {
            if (!Directory.Exists(root))
            {
                return null;
            }
            string current = root;
            if (string.IsNullOrEmpty(relative))
            {
                return current;
            }
            foreach (string part in relative.Split('/', '\\'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                string next = null;
                foreach (string d in Directory.GetDirectories(current))
                {
                    if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase))
                    {
                        next = d;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        static Object LoadKind(string path, Kind kind)
        {
            string key = kind + ":" + path;
            Object cached;
            if (cache.TryGetValue(key, out cached))
            {
                if (Object.IsAlive(cached))
                {
                    return cached;
                }
                cache.Remove(key);
            }
            Object asset = null;
            switch (kind)
            {
                case Kind.Prefab:
                {
                    string file = FindFile(path, new[] { ".prefab" });
                    if (file != null)
                    {
                        asset = PrefabLoader.Load(file, Path.GetFileName(path));
                    }
                    break;
                }
                case Kind.Text:
                {
                    string file = FindFile(path, textExtensions);
                    if (file != null)
                    {
                        asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                    }
                    break;
                }
                case Kind.Audio:
                {
                    string file = FindFile(path, audioExtensions);
                    if (file != null)
                    {
                        // The audio file's contents are never read in this stub, and the clip gets
                        // only a name, whereas Unity's clip carries the imported audio data.
                        asset = new AudioClip();
                        asset.name = Path.GetFileNameWithoutExtension(file);
                    }
                    break;
                }
            }
            if (asset != null)
            {
                cache[key] = asset;
            }
            return asset;
        }
    }
}
