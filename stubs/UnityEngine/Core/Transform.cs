// Stand-in for Unity's Transform (engine not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal Transform()
        {
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return parentTr; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTr != null)
                {
                    t = t.parentTr;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTr))
            {
                return;
            }
            if (p != null && (p == this || p.IsChildOf(this)))
            {
                Debug.LogError("SetParent: cannot parent " + name + " under its own child");
                return;
            }
            if (ReferenceEquals(p, null) == false && p.destroyed)
            {
                p = null;
            }
            GameObject go = owner;
            bool wasLive = go.IsLive;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;

            if (parentTr != null)
            {
                parentTr.children.Remove(this);
            }
            parentTr = p;
            if (p != null)
            {
                p.children.Add(this);
            }

            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScl = new Vector3(SafeDiv(worldScale.x, ps.x), SafeDiv(worldScale.y, ps.y), SafeDiv(worldScale.z, ps.z));
            }

            bool nowLive = go.IsLive;
            if (!wasLive && nowLive)
            {
                PlayerLoop.ActivateTree(go);
            }
            else if (wasLive && !nowLive)
            {
                PlayerLoop.DeactivateTree(go);
            }
        }

        // Parent change used by the cloner and loader: no lifecycle, no world-space correction.
        internal void SetParentRaw(Transform p)
        {
            if (parentTr != null)
            {
                parentTr.children.Remove(this);
            }
            parentTr = p;
            if (p != null)
            {
                p.children.Add(this);
            }
        }

        public bool IsChildOf(Transform p)
        {
            if (p == null)
            {
                return false;
            }
            Transform t = this;
            while (t != null)
            {
                if (ReferenceEquals(t, p))
                {
                    return true;
                }
                t = t.parentTr;
            }
            return false;
        }

        public Transform Find(string n)
        {
            if (n == null)
            {
                return null;
            }
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.owner.name == part)
                    {
                        next = child;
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

        public IEnumerator GetEnumerator()
        {
            // Here a foreach walks a copy of the child list, so reparenting children during the
            // loop changes nothing that is visited. Unity's enumerator instead reads the live
            // children by index.
            return new List<Transform>(children).GetEnumerator();
        }

        // ---- local values ----

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        // ---- world values ----

        public Vector3 position
        {
            get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
            set { localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
            set { localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTr == null)
                {
                    return localScl;
                }
                // In this stub the scales are multiplied component by component and parent
                // rotation is ignored, while Unity derives lossyScale from the full world matrix,
                // so a rotated parent with non-uniform scale gives different values there.
                return Vector3.Scale(parentTr.lossyScale, localScl);
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        // ---- conversions ----

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
            return parentTr == null ? p : parentTr.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTr == null ? point : parentTr.InverseTransformPoint(point);
            Vector3 q = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(SafeDiv(q.x, localScl.x), SafeDiv(q.y, localScl.y), SafeDiv(q.z, localScl.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        // ---- movement ----

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotation = localRot * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            Rotate(axis, angle, Space.Self);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self)
            {
                localRotation = localRot * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        static float SafeDiv(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }
}
