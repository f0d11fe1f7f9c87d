// Stand-in for Unity's GameObject (engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        // A blank child made by the wiring rule: it stands for an inspector reference only and takes
        // no part in physics.
        internal bool wiringBlank;
        readonly Transform tr;
        bool activeSelfFlag = true;
        string tagName = "Untagged";
        int layerIndex;

        public GameObject(string name) : this(name, PlayerLoop.CreatingAssets)
        {
        }

        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            isAsset = asAsset;
            tr = new Transform();
            tr.owner = this;
            components.Add(tr);
            PlayerLoop.RegisterGameObject(this);
        }

        public Transform transform
        {
            get { return tr; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed)
                {
                    return false;
                }
                Transform t = tr;
                while (t != null)
                {
                    if (!t.owner.activeSelfFlag)
                    {
                        return false;
                    }
                    t = t.parentTr;
                }
                return true;
            }
        }

        // Live: active in the hierarchy of a scene (prefab assets never are).
        internal bool IsLive
        {
            get { return !isAsset && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value)
            {
                return;
            }
            bool wasLive = IsLive;
            activeSelfFlag = value;
            bool nowLive = IsLive;
            if (!wasLive && nowLive)
            {
                PlayerLoop.ActivateTree(this);
            }
            else if (wasLive && !nowLive)
            {
                PlayerLoop.DeactivateTree(this);
            }
        }

        internal void SetActiveSelfRaw(bool value)
        {
            activeSelfFlag = value;
        }

        public string tag
        {
            get { return tagName; }
            // Any string is accepted as a tag here, and null or empty becomes "Untagged"; Unity
            // reports an error for a tag that is not defined in the project.
            set { tagName = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag)
        {
            // A plain string comparison with no check that the tag exists; Unity reports an error
            // when comparing against an undefined tag.
            return tagName == tag;
        }

        public int layer
        {
            get { return layerIndex; }
            // Any integer is stored as the layer; Unity rejects values outside 0 to 31 with an
            // error.
            set { layerIndex = value; }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (destroyed)
            {
                return null;
            }
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add type " + (componentType == null ? "null" : componentType.FullName));
                return null;
            }
            if (componentType == typeof(Transform))
            {
                return tr;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null && !needed.IsAbstract)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component c = CreateComponentRaw(componentType);
            if (c != null)
            {
                PlayerLoop.OnComponentAdded(c);
            }
            return c;
        }

        // Creates and attaches a component without any lifecycle call (loader / cloner use).
        internal Component CreateComponentRaw(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return tr;
            }
            Component c;
            GameObject previousOwner = PlayerLoop.PendingOwner;
            PlayerLoop.PendingOwner = this;
            try
            {
                c = (Component)Activator.CreateInstance(componentType, true);
            }
            catch (TargetInvocationException e)
            {
                PlayerLoop.ReportException(e.InnerException ?? e);
                return null;
            }
            finally
            {
                PlayerLoop.PendingOwner = previousOwner;
            }
            c.owner = this;
            components.Add(c);
            PlayerLoop.RegisterComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(typeof(T), includeInactive, list);
            return list.ToArray();
        }

        void CollectInChildren<T>(Type type, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !activeSelfFlag)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    list.Add((T)(object)c);
                }
            }
            foreach (Transform child in tr.children)
            {
                child.owner.CollectInChildren(type, includeInactive, list);
            }
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (destroyed)
            {
                return;
            }
            bool received = Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string trimmed = name.TrimStart('/');
            bool rootOnly = name.StartsWith("/");
            int slash = trimmed.IndexOf('/');
            if (slash >= 0)
            {
                string first = trimmed.Substring(0, slash);
                string rest = trimmed.Substring(slash + 1);
                foreach (GameObject go in PlayerLoop.LiveObjectsSnapshot())
                {
                    if (go.tr.parentTr == null && go.name == first && go.activeInHierarchy)
                    {
                        Transform t = go.tr.Find(rest);
                        if (t != null && t.owner.activeInHierarchy)
                        {
                            return t.owner;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in PlayerLoop.LiveObjectsSnapshot())
            {
                if (go.name == trimmed && go.activeInHierarchy && (!rootOnly || go.tr.parentTr == null))
                {
                    return go;
                }
            }
            return null;
        }
    }
}
