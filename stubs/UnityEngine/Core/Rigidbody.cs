// Stand-in for Unity's Rigidbody with plain physics (velocity integration, forces) (engine not available here).
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        [SerializeField]
        float m_Mass = 1f;
        [SerializeField]
        bool m_IsKinematic;
        [SerializeField]
        RigidbodyConstraints m_Constraints;

        Vector3 linearVelocity;
        internal Vector3 accumulatedAcceleration;

        public Vector3 velocity
        {
            get { return linearVelocity; }
            set { linearVelocity = ApplyConstraints(value); }
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = value > 1e-7f ? value : 1e-7f; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set
            {
                m_Constraints = value;
                linearVelocity = ApplyConstraints(linearVelocity);
            }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector3 position)
        {
            // The transform moves at once in this stub, while Unity applies MovePosition during
            // the next physics step.
            transform.position = position;
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        // Force and Acceleration act over the next fixed step; Impulse and VelocityChange at once.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_IsKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    accumulatedAcceleration += force / m_Mass;
                    break;
                case ForceMode.Acceleration:
                    accumulatedAcceleration += force;
                    break;
                case ForceMode.Impulse:
                    velocity = linearVelocity + force / m_Mass;
                    break;
                case ForceMode.VelocityChange:
                    velocity = linearVelocity + force;
                    break;
            }
        }

        internal bool Frozen(int axis)
        {
            return (m_Constraints & (RigidbodyConstraints)(2 << axis)) != 0;
        }

        internal Vector3 ApplyConstraints(Vector3 v)
        {
            if (Frozen(0))
            {
                v.x = 0f;
            }
            if (Frozen(1))
            {
                v.y = 0f;
            }
            if (Frozen(2))
            {
                v.z = 0f;
            }
            return v;
        }

        // One fixed step of a non-kinematic body.
        internal void Integrate(float dt)
        {
            // Only the forces added since the last step change the velocity in this stub. No
            // gravity, drag, collisions or angular motion are simulated, unlike Unity's physics,
            // which applies all of them.
            Vector3 v = linearVelocity + accumulatedAcceleration * dt;
            accumulatedAcceleration = Vector3.zero;
            linearVelocity = ApplyConstraints(v);
            if (linearVelocity.x != 0f || linearVelocity.y != 0f || linearVelocity.z != 0f)
            {
                transform.position = transform.position + linearVelocity * dt;
            }
        }
    }
}
