// Stand-in for Unity's AudioSource, AudioClip and AudioListener (engine not available here): playback state is kept, nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float clipLength;
        private int clipFrequency = 44100;
        private int clipChannels = 1;

        public AudioClip()
        {
        }

        // Placeholder clips are blank, so their length is 0.
        public float length { get { return clipLength; } }
        /// <summary>
        /// Here samples is worked out again from length and frequency, so it can round below the
        /// lengthSamples given to Create. Unity reports that count as it is.
        /// </summary>
        public int samples { get { return (int)(clipLength * clipFrequency); } }
        public int frequency { get { return clipFrequency; } }
        public int channels { get { return clipChannels; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.clipFrequency = frequency > 0 ? frequency : 44100;
            clip.clipChannels = channels;
            clip.clipLength = lengthSamples / (float)clip.clipFrequency;
            return clip;
        }
    }

    // The listener component; its volume and pause are global, as in the engine.
    public class AudioListener : Behaviour
    {
        private static float listenerVolume = 1f;

        public static float volume
        {
            get { return listenerVolume; }
            set { listenerVolume = Mathf.Clamp01(value); }
        }

        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private bool m_IgnoreListenerPause;
        [SerializeField] private float m_SpatialBlend;
        [SerializeField] private int m_Priority = 128;

        private bool playing;
        private bool paused;
        private float position;        // seconds into the clip
        private float lastClock;
        private float oneShotEnd = -1f; // unscaled time when the last one-shot ends

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool ignoreListenerPause { get { return m_IgnoreListenerPause; } set { m_IgnoreListenerPause = value; } }
        public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }
        public int priority { get { return m_Priority; } set { m_Priority = value; } }

        // Audio plays in real time, independent of timeScale; a paused listener holds it.
        private void Refresh()
        {
            float now = Time.unscaledTime;
            if (playing && !paused && !(AudioListener.pause && !m_IgnoreListenerPause))
            {
                float dt = now - lastClock;
                if (dt > 0f) position += dt * Mathf.Abs(m_Pitch);
                float len = m_Clip != null ? m_Clip.length : 0f;
                if (!m_Loop && position > len)
                {
                    // A non-looping clip ends once its length has played (a blank clip on the next frame).
                    playing = false;
                    position = 0f;
                }
                else if (m_Loop && len > 0f && position >= len)
                {
                    position %= len;
                }
            }
            lastClock = now;
        }

        public bool isPlaying
        {
            get
            {
                Refresh();
                if (!enabled) return false;
                bool oneShot = oneShotEnd >= 0f && Time.unscaledTime <= oneShotEnd;
                return (playing && !paused) || oneShot;
            }
        }

        public float time
        {
            get
            {
                Refresh();
                return position;
            }
            set
            {
                Refresh();
                position = Mathf.Max(0f, value);
            }
        }

        public void Play()
        {
            Refresh();
            if (m_Clip == null || !enabled || gameObject == null || !gameObject.activeInHierarchy)
            {
                playing = false;
                return;
            }
            playing = true;
            paused = false;
            position = 0f;
            lastClock = Time.unscaledTime;
        }

        /// <summary>
        /// The delay is ignored here and playback starts at once. Unity's Play(ulong) waits that
        /// many samples, counted at a 44100 Hz rate, before it starts.
        /// </summary>
        public void Play(ulong delay)
        {
            Play();
        }

        public void PlayDelayed(float delay)
        {
            Play();
            position = -Mathf.Max(0f, delay);
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !enabled || gameObject == null || !gameObject.activeInHierarchy) return;
            float end = Time.unscaledTime + clip.length / Mathf.Max(0.01f, Mathf.Abs(m_Pitch));
            if (end > oneShotEnd) oneShotEnd = end;
        }

        public void Stop()
        {
            Refresh();
            playing = false;
            paused = false;
            position = 0f;
            oneShotEnd = -1f;
        }

        public void Pause()
        {
            Refresh();
            if (playing) paused = true;
        }

        public void UnPause()
        {
            Refresh();
            paused = false;
        }
    }
}
