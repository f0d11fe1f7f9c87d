// Stand-in for Unity's Collider and BoxCollider (box bounds only) (engine not available here).
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [SerializeField]
        bool m_Enabled = true;
        [SerializeField]
        bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        // The body this collider belongs to: on its own object or a parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                    t = t.parent;
                }
                return null;
            }
        }

        // World-space axis-aligned bounds of the local box.
        public Bounds bounds
        {
            // Unity returns empty bounds when the collider is disabled or its object is inactive.
            // This stub always computes them, by enclosing the eight box corners in world space.
            get
            {
                Vector3 center;
                Vector3 size;
                LocalBox(out center, out size);
                Vector3 e = size * 0.5f;
                Transform t = transform;
                Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                Vector3 max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3(
                        center.x + ((i & 1) == 0 ? -e.x : e.x),
                        center.y + ((i & 2) == 0 ? -e.y : e.y),
                        center.z + ((i & 4) == 0 ? -e.z : e.z));
                    Vector3 w = t.TransformPoint(corner);
                    min = Vector3.Min(min, w);
                    max = Vector3.Max(max, w);
                }
                var b = new Bounds();
                b.SetMinMax(min, max);
                return b;
            }
        }

        internal abstract void LocalBox(out Vector3 center, out Vector3 size);
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        Vector3 m_Center = Vector3.zero;
        [SerializeField]
        Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = m_Center;
            s = m_Size;
        }
    }
}
