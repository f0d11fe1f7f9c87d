// Stand-in for Unity's Collision and ContactPoint (engine not available here).
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal Collider m_ThisCollider;
        internal Collider m_OtherCollider;

        public Vector3 point
        {
            get { return m_Point; }
        }

        // Points from the other collider into this one.
        public Vector3 normal
        {
            get { return m_Normal; }
        }

        public Collider thisCollider
        {
            get { return m_ThisCollider; }
        }

        public Collider otherCollider
        {
            get { return m_OtherCollider; }
        }
    }

    /// <summary>
    /// Unity's Collision also has relativeVelocity, impulse, contactCount and GetContact. This stub
    /// offers only the members below.
    /// </summary>
    public class Collision
    {
        internal Collider m_Collider;
        internal Rigidbody m_Body;
        internal ContactPoint[] m_Contacts;

        // The other collider.
        public Collider collider
        {
            get { return m_Collider; }
        }

        public Rigidbody rigidbody
        {
            get { return m_Body; }
        }

        public GameObject gameObject
        {
            get { return m_Body != null ? m_Body.gameObject : m_Collider.gameObject; }
        }

        public Transform transform
        {
            get { return m_Body != null ? m_Body.transform : m_Collider.transform; }
        }

        public ContactPoint[] contacts
        {
            get { return m_Contacts; }
        }
    }
}
