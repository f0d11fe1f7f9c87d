// Stand-in for Unity's ParticleSystem (engine not available here): keeps its settings and its play/stop clock; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public class ParticleSystem : Component
    {
        private enum State
        {
            Stopped,
            Playing,
            Paused
        }

        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private float m_StartLifetime = 5f;
        /// <summary>
        /// Speed, size, rotation, colour, gravity and the emission rate's effect on particle motion
        /// are only stored here, because no particle is moved or drawn. Unity applies these
        /// settings to each particle it emits.
        /// </summary>
        [SerializeField] private float m_StartSpeed = 5f;
        [SerializeField] private float m_StartSize = 1f;
        [SerializeField] private float m_StartDelay;
        [SerializeField] private float m_StartRotation;
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private float m_EmissionRate = 10f;
        [SerializeField] private float m_PlaybackSpeed = 1f;
        [SerializeField] private float m_GravityModifier;
        [SerializeField] private int m_MaxParticles = 1000;
        [SerializeField] private bool m_UseUnscaledTime;

        private bool started;          // false until the first query or control call
        private State state = State.Stopped;
        private bool emitting;
        private float systemTime;      // seconds since the last (re)start, at playback speed
        private float emitEndTime;     // system time when emission stopped
        private float lastClock;
        private float clearedAt;       // system time of the last Clear while emitting

        public float duration { get { return m_Duration; } set { m_Duration = Mathf.Max(0.05f, value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
        public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
        public float startDelay { get { return m_StartDelay; } set { m_StartDelay = value; } }
        public float startRotation { get { return m_StartRotation; } set { m_StartRotation = value; } }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }
        public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }
        public float gravityModifier { get { return m_GravityModifier; } set { m_GravityModifier = value; } }
        public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = value; } }
        public bool useUnscaledTime { get { return m_UseUnscaledTime; } set { m_UseUnscaledTime = value; } }

        private float Clock { get { return m_UseUnscaledTime ? Time.unscaledTime : Time.time; } }

        // Brings the play clock up to date; a system set to play on awake counts as playing from its first use.
        private void Refresh()
        {
            float now = Clock;
            if (!started)
            {
                started = true;
                lastClock = now;
                if (m_PlayOnAwake)
                {
                    state = State.Playing;
                    emitting = true;
                    systemTime = 0f;
                    clearedAt = 0f;
                }
            }
            if (state == State.Playing)
            {
                // Time is added only when a query or control call arrives, not every frame as in
                // Unity. The whole gap since the last call therefore goes through one Advance. For
                // example, a non-looping system that is left unqueried past its delay, duration
                // and lifetime goes straight from playing to stopped on the next read.
                float dt = now - lastClock;
                if (dt > 0f) Advance(dt * m_PlaybackSpeed);
            }
            lastClock = now;
        }

        private void Advance(float dt)
        {
            systemTime += dt;
            if (emitting && !m_Loop && systemTime >= m_StartDelay + m_Duration)
            {
                emitting = false;
                emitEndTime = m_StartDelay + m_Duration;
            }
            if (!emitting && systemTime >= emitEndTime + m_StartLifetime)
            {
                state = State.Stopped;
                systemTime = 0f;
                clearedAt = 0f;
            }
        }

        private IEnumerable<ParticleSystem> Targets(bool withChildren)
        {
            yield return this;
            if (!withChildren || transform == null) yield break;
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                for (int i = t.childCount - 1; i >= 0; i--)
                {
                    Transform child = t.GetChild(i);
                    ParticleSystem ps = child.GetComponent<ParticleSystem>();
                    if (ps != null) yield return ps;
                    stack.Push(child);
                }
            }
        }

        public bool isPlaying
        {
            get
            {
                Refresh();
                return state == State.Playing;
            }
        }

        public bool isPaused
        {
            get
            {
                Refresh();
                return state == State.Paused;
            }
        }

        public bool isStopped
        {
            get
            {
                Refresh();
                return state == State.Stopped;
            }
        }

        public bool isEmitting
        {
            get
            {
                Refresh();
                return state == State.Playing && emitting;
            }
        }

        public float time
        {
            get
            {
                Refresh();
                float t = systemTime - m_StartDelay;
                if (t < 0f) return 0f;
                if (m_Loop) return Mathf.Repeat(t, m_Duration);
                return Mathf.Min(t, m_Duration);
            }
            set
            {
                Refresh();
                systemTime = m_StartDelay + Mathf.Max(0f, value);
            }
        }

        // Particles alive now: emission rate over the last lifetime window, capped.
        public int particleCount
        {
            get
            {
                Refresh();
                if (state == State.Stopped) return 0;
                // Unity counts particles it has really simulated. Here the count is estimated from
                // the emission rate only, with no bursts and no random lifetimes. For example,
                // with rate 10, lifetime 5, delay 0, no Clear and systemTime 3, emitFrom is max(0,
                // 0, -2) = 0 and emitTo is 3. That gives a span of 3, so 30 particles, capped by
                // maxParticles.
                float emitFrom = Mathf.Max(Mathf.Max(m_StartDelay, clearedAt), systemTime - m_StartLifetime);
                float emitTo = emitting ? systemTime : Mathf.Min(systemTime, emitEndTime);
                float span = Mathf.Max(0f, emitTo - emitFrom);
                return Mathf.Min(m_MaxParticles, Mathf.FloorToInt(span * m_EmissionRate));
            }
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Targets(withChildren))
            {
                ps.Refresh();
                if (ps.state != State.Stopped) return true;
            }
            return false;
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Targets(withChildren)) ps.PlaySelf();
        }

        private void PlaySelf()
        {
            Refresh();
            if (state == State.Stopped)
            {
                systemTime = 0f;
                clearedAt = 0f;
            }
            state = State.Playing;
            emitting = m_Loop || systemTime < m_StartDelay + m_Duration;
            if (!emitting) emitEndTime = Mathf.Min(emitEndTime, systemTime);
            lastClock = Clock;
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Targets(withChildren))
            {
                ps.Refresh();
                if (ps.state == State.Playing) ps.state = State.Paused;
            }
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem ps in Targets(withChildren)) ps.StopSelf(stopBehavior);
        }

        private void StopSelf(ParticleSystemStopBehavior stopBehavior)
        {
            Refresh();
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear || state == State.Stopped)
            {
                state = State.Stopped;
                emitting = false;
                systemTime = 0f;
                clearedAt = 0f;
                return;
            }
            if (emitting)
            {
                emitting = false;
                emitEndTime = systemTime;
            }
            // Already-emitted particles live out their lifetime, then the system stops.
            if (state == State.Paused) state = State.Playing;
            Advance(0f);
        }

        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Targets(withChildren))
            {
                ps.Refresh();
                if (!ps.emitting && ps.state != State.Stopped)
                {
                    ps.state = State.Stopped;
                    ps.systemTime = 0f;
                    ps.clearedAt = 0f;
                }
                else if (ps.emitting)
                {
                    // Live particles vanish; emission goes on from now.
                    ps.clearedAt = ps.systemTime;
                }
            }
        }

        // Steps the system by t seconds and leaves it paused, as the engine does.
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            foreach (ParticleSystem ps in Targets(withChildren))
            {
                ps.Refresh();
                if (restart || ps.state == State.Stopped)
                {
                    ps.systemTime = 0f;
                    ps.clearedAt = 0f;
                    ps.emitting = true;
                }
                ps.state = State.Playing;
                // fixedTimeStep is ignored here and the whole of t goes through a single Advance.
                // Unity cuts the time into fixed-size steps when that argument is true.
                ps.Advance(Mathf.Max(0f, t) * ps.m_PlaybackSpeed);
                if (ps.state == State.Playing) ps.state = State.Paused;
                ps.lastClock = ps.Clock;
            }
        }
    }
}
