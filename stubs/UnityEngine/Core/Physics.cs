// Stand-in for Unity's physics: plain box overlap, push-out and collision/trigger messages each fixed step (engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Physics
    {
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly bool[,] ignoredLayers = new bool[32, 32];

        // Touching closer than this counts as contact (Stay) without pushing.
        const float defaultContactOffset = 0.01f;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            // Out-of-range layers are silently ignored here; Unity throws an exception for layer
            // numbers outside 0 to 31.
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
            {
                return;
            }
            ignoredLayers[layer1, layer2] = ignore;
            ignoredLayers[layer2, layer1] = ignore;
        }

        sealed class Entry
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 min;
            public Vector3 max;
        }

        sealed class Contact
        {
            public Collider a;
            public Collider b;
            public bool trigger;
            public Vector3 normalIntoA;
            public Vector3 normalIntoB;
            public Vector3 point;
        }

        static Dictionary<(int, int), Contact> previous = new Dictionary<(int, int), Contact>();

        static bool Dynamic(Rigidbody rb)
        {
            return rb != null && !rb.isKinematic;
        }

        static bool LiveCollider(Collider c)
        {
            return !c.destroyed && c.enabled && !c.gameObject.wiringBlank && c.gameObject.IsLive;
        }

        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody rb in bodies.ToArray())
            {
                if (!rb.destroyed && !rb.isKinematic && !rb.gameObject.wiringBlank && rb.gameObject.IsLive)
                {
                    rb.Integrate(dt);
                }
            }

            var entries = new List<Entry>();
            foreach (Collider c in colliders.ToArray())
            {
                if (!LiveCollider(c))
                {
                    continue;
                }
                // Every collider is reduced to its axis-aligned bounds box, so spheres, capsules
                // and meshes collide as boxes; Unity's physics tests the real shapes.
                Bounds b = c.bounds;
                Rigidbody rb = c.attachedRigidbody;
                if (rb != null && (rb.destroyed || !rb.gameObject.IsLive))
                {
                    rb = null;
                }
                entries.Add(new Entry { collider = c, body = rb, min = b.min, max = b.max });
            }
            entries.Sort((p, q) => p.min.x.CompareTo(q.min.x));
            stepEntries = entries;
            float slop = defaultContactOffset;

            var current = new Dictionary<(int, int), Contact>();
            var order = new List<(int, int)>();
            for (int i = 0; i < entries.Count; i++)
            {
                Entry a = entries[i];
                for (int j = i + 1; j < entries.Count; j++)
                {
                    Entry b = entries[j];
                    if (b.min.x > a.max.x + slop)
                    {
                        break;
                    }
                    if (a.body == null && b.body == null)
                    {
                        continue;
                    }
                    if (a.body != null && ReferenceEquals(a.body, b.body))
                    {
                        continue;
                    }
                    if (ReferenceEquals(a.collider.gameObject, b.collider.gameObject))
                    {
                        continue;
                    }
                    if (ignoredLayers[a.collider.gameObject.layer & 31, b.collider.gameObject.layer & 31])
                    {
                        continue;
                    }
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    if (!trigger && !Dynamic(a.body) && !Dynamic(b.body))
                    {
                        continue;
                    }
                    Contact contact = Test(a, b, trigger, trigger ? 0f : slop);
                    if (contact == null)
                    {
                        continue;
                    }
                    var key = Key(a.collider, b.collider);
                    if (!current.ContainsKey(key))
                    {
                        current[key] = contact;
                        order.Add(key);
                    }
                }
            }

            var events = new List<Action>();
            foreach (var key in order)
            {
                Contact c = current[key];
                bool stay = previous.ContainsKey(key) && previous[key].trigger == c.trigger;
                events.Add(() => Dispatch(c, stay ? Phase.Stay : Phase.Enter));
            }
            foreach (var kv in previous)
            {
                if (current.ContainsKey(kv.Key))
                {
                    continue;
                }
                Contact c = kv.Value;
                if (LiveCollider(c.a) && LiveCollider(c.b))
                {
                    events.Add(() => Dispatch(c, Phase.Exit));
                }
            }
            previous = current;
            stepEntries = new List<Entry>();
            foreach (Action e in events)
            {
                PlayerLoop.Guard(e);
            }
        }

        static (int, int) Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID();
            int y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        // Overlap test on the current bounds; for solid pairs the non-kinematic body is pushed out
        // along the axis of least penetration.
        static Contact Test(Entry a, Entry b, bool trigger, float tolerance)
        {
            float[] pen = new float[3];
            float[] dirForA = new float[3];
            for (int k = 0; k < 3; k++)
            {
                float aMin = a.min[k], aMax = a.max[k], bMin = b.min[k], bMax = b.max[k];
                float moveANeg = aMax - bMin;
                float moveAPos = bMax - aMin;
                float p = Math.Min(moveANeg, moveAPos);
                if (trigger ? p <= 0f : p <= -tolerance)
                {
                    return null;
                }
                pen[k] = p;
                dirForA[k] = moveANeg < moveAPos ? -1f : 1f;
            }

            var contact = new Contact { a = a.collider, b = b.collider, trigger = trigger };
            Vector3 overlapMin = Vector3.Max(a.min, b.min);
            Vector3 overlapMax = Vector3.Min(a.max, b.max);
            contact.point = (overlapMin + overlapMax) * 0.5f;
            if (trigger)
            {
                return contact;
            }

            bool aDyn = Dynamic(a.body);
            bool bDyn = Dynamic(b.body);
            int axis = -1;
            for (int k = 0; k < 3; k++)
            {
                bool free = (aDyn && !a.body.Frozen(k)) || (bDyn && !b.body.Frozen(k));
                if (free && (axis < 0 || pen[k] < pen[axis]))
                {
                    axis = k;
                }
            }
            if (axis < 0)
            {
                axis = 0;
                for (int k = 1; k < 3; k++)
                {
                    if (pen[k] < pen[axis])
                    {
                        axis = k;
                    }
                }
            }
            Vector3 normalIntoA = new Vector3(axis == 0 ? dirForA[0] : 0f, axis == 1 ? dirForA[1] : 0f, axis == 2 ? dirForA[2] : 0f);
            Vector3 normalIntoB = new Vector3(axis == 0 ? -dirForA[0] : 0f, axis == 1 ? -dirForA[1] : 0f, axis == 2 ? -dirForA[2] : 0f);
            contact.normalIntoA = normalIntoA;
            contact.normalIntoB = normalIntoB;

            float depth = pen[axis];
            if (depth > 0f)
            {
                bool aMoves = aDyn && !a.body.Frozen(axis);
                bool bMoves = bDyn && !b.body.Frozen(axis);
                // Depth is split evenly when both bodies can move, and mass is ignored; Unity's
                // physics weighs the separation by mass.
                float shareA = aMoves && bMoves ? 0.5f : aMoves ? 1f : 0f;
                float shareB = aMoves && bMoves ? 0.5f : bMoves ? 1f : 0f;
                // Contact point on the faces where the two boxes touch once separated.
                Vector3 p = contact.point;
                p[axis] = dirForA[axis] > 0f ? b.max[axis] - depth * shareB : b.min[axis] + depth * shareB;
                contact.point = p;
                if (shareA > 0f)
                {
                    Push(a.body, normalIntoA * (depth * shareA), normalIntoA);
                }
                if (shareB > 0f)
                {
                    Push(b.body, normalIntoB * (depth * shareB), normalIntoB);
                }
            }
            return contact;
        }

        static List<Entry> stepEntries = new List<Entry>();

        static void Push(Rigidbody body, Vector3 delta, Vector3 outward)
        {
            body.transform.position = body.transform.position + delta;
            foreach (Entry e in stepEntries)
            {
                if (ReferenceEquals(e.body, body))
                {
                    e.min += delta;
                    e.max += delta;
                }
            }
            Vector3 v = body.velocity;
            float into = Vector3.Dot(v, outward);
            if (into < 0f)
            {
                // Only the velocity component into the contact is removed, so there is no bounce,
                // friction or physics-material response as in Unity.
                body.velocity = v - outward * into;
            }
        }

        enum Phase
        {
            Enter,
            Stay,
            Exit
        }

        static void Dispatch(Contact c, Phase phase)
        {
            Rigidbody bodyA = c.a.destroyed ? null : c.a.attachedRigidbody;
            Rigidbody bodyB = c.b.destroyed ? null : c.b.attachedRigidbody;
            if (c.trigger)
            {
                SendTrigger(c.a, bodyA, c.b, phase);
                SendTrigger(c.b, bodyB, c.a, phase);
                return;
            }
            // Each collision carries a single contact point here; Unity can report several points
            // for one contact.
            var forA = new Collision
            {
                m_Collider = c.b,
                m_Body = bodyB,
                m_Contacts = new[] { new ContactPoint { m_Point = c.point, m_Normal = c.normalIntoA, m_ThisCollider = c.a, m_OtherCollider = c.b } }
            };
            var forB = new Collision
            {
                m_Collider = c.a,
                m_Body = bodyA,
                m_Contacts = new[] { new ContactPoint { m_Point = c.point, m_Normal = c.normalIntoB, m_ThisCollider = c.b, m_OtherCollider = c.a } }
            };
            SendCollision(c.a, bodyA, forA, phase);
            SendCollision(c.b, bodyB, forB, phase);
        }

        static IEnumerable<GameObject> Receivers(Collider self, Rigidbody body)
        {
            if (!self.destroyed)
            {
                yield return self.gameObject;
            }
            if (body != null && !body.destroyed && !ReferenceEquals(body.gameObject, self.gameObject))
            {
                yield return body.gameObject;
            }
        }

        static void SendTrigger(Collider self, Rigidbody body, Collider other, Phase phase)
        {
            foreach (GameObject go in Receivers(self, body))
            {
                Send(go, phase, true, other);
            }
        }

        static void SendCollision(Collider self, Rigidbody body, Collision collision, Phase phase)
        {
            foreach (GameObject go in Receivers(self, body))
            {
                Send(go, phase, false, collision);
            }
        }

        static void Send(GameObject go, Phase phase, bool trigger, object arg)
        {
            if (go.destroyed || !go.IsLive)
            {
                return;
            }
            foreach (Component comp in go.components.ToArray())
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb == null || mb.destroyed || !mb.awoken || !go.IsLive)
                {
                    continue;
                }
                LifecycleMethods lm = ReflectionCache.Get(mb.GetType());
                MethodInfo m;
                if (trigger)
                {
                    m = phase == Phase.Enter ? lm.OnTriggerEnter : phase == Phase.Stay ? lm.OnTriggerStay : lm.OnTriggerExit;
                }
                else
                {
                    m = phase == Phase.Enter ? lm.OnCollisionEnter : phase == Phase.Stay ? lm.OnCollisionStay : lm.OnCollisionExit;
                }
                if (m != null)
                {
                    PlayerLoop.Call(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
                }
            }
        }
    }
}
