// Stand-in for Unity's Animator (engine not available here): keeps parameters and a current state whose normalized time runs with the clock; poses nothing.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal int hash;
        internal float normalized;
        internal float stateLength;
        internal float stateSpeed;

        public int shortNameHash { get { return hash; } }
        /// <summary>
        /// All three hashes return the one stored value here. In Unity, fullPathHash is the hash of
        /// the layer-qualified path, so it differs from shortNameHash.
        /// </summary>
        public int fullPathHash { get { return hash; } }
        public int nameHash { get { return hash; } }
        public float normalizedTime { get { return normalized; } }
        public float length { get { return stateLength; } }
        public float speed { get { return stateSpeed; } }
        /// <summary>
        /// Here speedMultiplier is fixed at 1 and loop at false. Unity reports the state's own
        /// multiplier and its clip's loop setting.
        /// </summary>
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return false; } }

        public bool IsName(string name)
        {
            return Animator.StringToHash(name) == hash || Animator.StringToHash("Base Layer." + name) == hash;
        }
    }

    public class Animator : Behaviour
    {
        // Without clips every state is taken to last this long (seconds at speed 1).
        public const float DefaultStateLength = 1f;

        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private float m_Speed = 1f;
        [SerializeField] private bool m_ApplyRootMotion;
        [SerializeField] private AnimatorUpdateMode m_UpdateMode = AnimatorUpdateMode.Normal;

        /// <summary>
        /// A parameter comes into being the first time it is set, and reading an unset one gives 0
        /// or false. Unity knows only the parameters its controller defines, and it warns on any
        /// other name.
        /// </summary>
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        private readonly HashSet<int> triggers = new HashSet<int>();

        private int stateHash = StringToHash("Entry");
        private float stateTime;        // seconds spent in the current state, at animator speed
        private float lastClock = float.NaN;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public float speed { get { return m_Speed; } set { Refresh(); m_Speed = value; } }
        public bool applyRootMotion { get { return m_ApplyRootMotion; } set { m_ApplyRootMotion = value; } }
        public AnimatorUpdateMode updateMode { get { return m_UpdateMode; } set { Refresh(); m_UpdateMode = value; } }
        public bool isInitialized { get { return true; } }

        // Name hash as the engine computes it: CRC-32 of the UTF-8 name.
        public static int StringToHash(string name)
        {
            byte[] data = Encoding.UTF8.GetBytes(name ?? "");
            uint crc = 0xFFFFFFFFu;
            for (int i = 0; i < data.Length; i++)
            {
                crc ^= data[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        private float Clock { get { return m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; } }

        // The state clock advances while the animator is enabled on an active object.
        private void Refresh()
        {
            float now = Clock;
            if (!float.IsNaN(lastClock) && now > lastClock && enabled && gameObject != null && gameObject.activeInHierarchy)
            {
                stateTime += (now - lastClock) * m_Speed;
            }
            lastClock = now;
        }

        private void EnterState(int hash, float normalizedTime)
        {
            Refresh();
            stateHash = hash;
            stateTime = normalizedTime * DefaultStateLength;
        }

        public void Play(string stateName)
        {
            Play(StringToHash(stateName), -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(StringToHash(stateName), layer, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash)
        {
            Play(stateNameHash, -1, float.NegativeInfinity);
        }

        public void Play(int stateNameHash, int layer)
        {
            Play(stateNameHash, layer, float.NegativeInfinity);
        }

        /// <summary>
        /// Here layer is ignored, since one state stands for every layer. Unity plays the state on
        /// the layer given.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            EnterState(stateNameHash, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        /// <summary>
        /// The switch happens at once and the transition duration is ignored. Unity blends into the
        /// state over that normalized time.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            Play(StringToHash(stateName), -1, 0f);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration)
        {
            Play(stateHashName, -1, 0f);
        }

        // With no state graph here, a trigger is taken by a transition at once: the state named by the trigger starts.
        public void SetTrigger(int id)
        {
            triggers.Add(id);
            EnterState(id, 0f);
            triggers.Remove(id);
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { triggers.Remove(id); }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }

        public void SetBool(int id, bool value) { bools[id] = value; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

        public bool GetBool(int id)
        {
            bool b;
            if (bools.TryGetValue(id, out b)) return b;
            return triggers.Contains(id);
        }

        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        public void SetFloat(int id, float value) { floats[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }

        public float GetFloat(int id)
        {
            float f;
            return floats.TryGetValue(id, out f) ? f : 0f;
        }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

        public void SetInteger(int id, int value) { ints[id] = value; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }

        public int GetInteger(int id)
        {
            int v;
            return ints.TryGetValue(id, out v) ? v : 0;
        }

        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Refresh();
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.hash = stateHash;
            info.normalized = stateTime / DefaultStateLength;
            info.stateLength = DefaultStateLength;
            info.stateSpeed = m_Speed;
            return info;
        }

        public void Rebind()
        {
            bools.Clear();
            floats.Clear();
            ints.Clear();
            triggers.Clear();
            EnterState(StringToHash("Entry"), 0f);
        }

        public void Update(float deltaTime)
        {
            Refresh();
            stateTime += deltaTime * m_Speed;
        }
    }
}
