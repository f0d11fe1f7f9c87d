/*
 * Plays the game's sound effects, background music and invincibility sound, all on AudioSource
 * components attached to this object. Each SoundType maps through a fixed name table to a clip
 * under Audio/, which is cached on first use and played on a pooled source. Every two seconds an
 * idle check disables the sources that have finished, so they can be reused. Music plays on its
 * own looping source, and Update fades its volume toward a target; the invincibility sound lowers
 * the music while it plays. Messages for end of game, challenge or level, and for reset, move the
 * music to menu volume and turn the invincibility sound down or off.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Audio
{
    public class AudioManager : SingletonUnity<AudioManager>
    {
        /// <summary>
        /// Pool of one-shot sources that only grows: PlayAudio adds a source when none is free, and
        /// idle sources are disabled but never removed.
        /// </summary>
        private List<AudioSource> mAudioSourceList = new List<AudioSource>();

        /// <summary>
        /// Joined with each SoundData name to form the Resources path, so EatFood loads Audio/Eat.
        /// </summary>
        private readonly string mPathPrefix = "Audio/";
        private string mBGMPath = "Audio/menu_bgm";
        private string mInvinciblePath = "Audio/invincible";
        private AudioClip mBGMClip;
        private AudioClip mInvincibleClip;

        public AudioSource BGMAudioSource;
        public AudioSource InvincibleAudioSource;

        public float SoundEffectVolume = 1f;
        public float BGMMenuVolume = 0.5f;
        public float BGMGameVolume = 0.3f;
        public float InvincibleVolume = 0.8f;

        private Tweener invincibleTweener;

        /// <summary>
        /// At most one of isFadeIn and isFadeOut is set at a time; while either is set, Update
        /// moves the music volume from fadeStartVolume to fadeEndVolume over fadeDuration seconds.
        /// </summary>
        private bool isFadeIn;
        private bool isFadeOut;
        private float fadeDuration;
        private float fadeTimer;
        private float fadeStartVolume;
        private float fadeEndVolume;

        /// <summary>
        /// Set on game over and cleared on reset; while it is set, StopInvincible leaves the music
        /// at the level the game-over fade chose.
        /// </summary>
        private bool isGameOverFade;
        private float audioSourceCheckTimer;

        private Dictionary<SoundType, SoundClip> mSoundClipDic = new Dictionary<SoundType, SoundClip>();
        /// <summary>
        /// Maps each SoundType to the asset name loaded for it; several types share one asset name,
        /// and a type missing here makes GetSoundClip return null.
        /// </summary>
        private Dictionary<SoundType, SoundData> mSoundDataDic = new Dictionary<SoundType, SoundData>()
        {
            {SoundType.Bump, new SoundData("bump01")},
            {SoundType.Bump_V1, new SoundData("bump01")},
            {SoundType.Bump_V2, new SoundData("bump02")},
            {SoundType.Bump_V3, new SoundData("bump03")},
            {SoundType.Bump_V4, new SoundData("bump04")},
            {SoundType.Bump_V5, new SoundData("bump05")},
            {SoundType.DeathBlockBump, new SoundData("fx_metalHit")},
            {SoundType.SnakeDeath, new SoundData("death-01")},
            {SoundType.EatFood, new SoundData("Eat")},
            {SoundType.BlockBroken, new SoundData("broken-01")},
            {SoundType.DeathBlockBroken, new SoundData("explode")},
            {SoundType.ButtonClick, new SoundData("click-03")},
            {SoundType.ModeButtonClick, new SoundData("click-02")},
            {SoundType.Smash, new SoundData("fx_metalHit")},
            {SoundType.CutSausage, new SoundData("hit_saw")},
            {SoundType.CutSausageBG, new SoundData("fx_saw")},
            {SoundType.BurnSausage, new SoundData("fire-01")},
            {SoundType.ElectricSausage, new SoundData("electric")},
            {SoundType.ScissorsSausage, new SoundData("scissors1")},
            {SoundType.ScissorsSausage1, new SoundData("scissors6")},
            {SoundType.LevelWin, new SoundData("levelwin")}
        };

        protected override void Awake()
        {
            base.Awake();

            mBGMClip = Resources.Load<AudioClip>(mBGMPath);
            // A source assigned in the Inspector is kept; otherwise a new one is added to this
            // object.
            if (BGMAudioSource == null)
            {
                BGMAudioSource = gameObject.AddComponent<AudioSource>();
            }

            mInvincibleClip = Resources.Load<AudioClip>(mInvinciblePath);
            if (InvincibleAudioSource == null)
            {
                InvincibleAudioSource = gameObject.AddComponent<AudioSource>();
            }

            // Loading every table entry here means the first play of each sound finds its clip
            // already cached.
            PreLoadAudioClip();
        }

        void PreLoadAudioClip()
        {
            foreach (SoundType key in mSoundDataDic.Keys)
            {
                GetSoundClip(key);
            }
        }

        AudioClip LoadAudioClip(string path)
        {
            AudioClip clip = Resources.Load<AudioClip>(path);

            // A missing asset only logs a warning; GetSoundClip still caches the null clip, so
            // that sound stays silent and the load is not retried.
            if (clip == null)
            {
                Debug.LogWarning("audio can't find in path " + path);
            }

            return clip;
        }

        void OnEnable()
        {
            // All three end-of-round messages share OnGameOver.
            Messenger.AddListener(MsgType.OnGameOver, OnGameOver);
            Messenger.AddListener(MsgType.OnChallengeOver, OnGameOver);
            Messenger.AddListener(MsgType.OnLevelOver, OnGameOver);
            Messenger.AddListener(MsgType.OnResetGame, OnReset);
        }

        void OnDisable()
        {
            Messenger.RemoveListener(MsgType.OnGameOver, OnGameOver);
            Messenger.RemoveListener(MsgType.OnChallengeOver, OnGameOver);
            Messenger.RemoveListener(MsgType.OnLevelOver, OnGameOver);
            Messenger.RemoveListener(MsgType.OnResetGame, OnReset);
        }

        void Start()
        {
            // The first idle check runs two seconds after start.
            audioSourceCheckTimer = 2f;
        }

        void Update()
        {
            // Uses scaled time, so the idle check pauses while Time.timeScale is zero; the fade
            // below uses unscaled time and keeps running.
            if (audioSourceCheckTimer > 0f)
            {
                audioSourceCheckTimer -= Time.deltaTime;
            }
            else
            {
                audioSourceCheckTimer = 2f;
                CheckIdleAudioSource();
            }


            if (isFadeIn || isFadeOut)
            {
                fadeTimer += Time.unscaledDeltaTime;
                // When a fade ends, music is set to its target; after a fade in it restarts at game
                // volume.
                if (fadeTimer >= fadeDuration)
                {
                    // With a zero duration this branch is taken on the first frame, so the else
                    // branch never divides by zero.
                    BGMAudioSource.volume = fadeEndVolume;
                    if (isFadeIn)
                    {
                        PlayBG(BGMGameVolume);
                    }

                    isFadeOut = false;
                    isFadeIn = false;
                }
                else
                {
                    // Linear fade: going from 0.5 to 0.3 over one second, after 0.25 seconds k is
                    // 0.25 and the volume is 0.45.
                    float k = Mathf.Clamp01(fadeTimer / fadeDuration);
                    float v = Mathf.Lerp(fadeStartVolume, fadeEndVolume, k);
                    BGMAudioSource.volume = v;
                }
            }
        }

        /// <summary>
        /// Only disables sources that have finished playing; PlayAudio picks these up again first.
        /// </summary>
        void CheckIdleAudioSource()
        {
            for (int i = 0; i < mAudioSourceList.Count; i++)
            {
                if (mAudioSourceList[i].isPlaying == false)
                {
                    mAudioSourceList[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// Builds and caches the SoundClip for a type on first request. A type absent from the
        /// table logs a warning and returns null on every call, without caching.
        /// </summary>
        SoundClip GetSoundClip(SoundType soundType)
        {
            if (mSoundClipDic.ContainsKey(soundType) == false)
            {
                SoundData data;
                mSoundDataDic.TryGetValue(soundType, out data);

                if (data == null)
                {
                    Debug.LogWarning("no " + soundType + " sound data");
                    return null;
                }

                SoundClip clip = new SoundClip();
                clip.Clip = LoadAudioClip(mPathPrefix + data.SoundName);
                mSoundClipDic.Add(soundType, clip);
            }

            return mSoundClipDic[soundType];
        }


        /// <summary>
        /// Scans the pool in order and takes the first source that is disabled (re-enabling it) or
        /// enabled but silent. If every source is still playing, a new AudioSource is added and
        /// kept in the pool. The chosen source is set to non-looping with the given volume before
        /// it plays, so settings from its earlier sound don't carry over.
        /// </summary>
        void PlayAudio(SoundClip soundClip, float volume)
        {
            AudioSource targetAudioSource = null;

            for (int i = 0; i < mAudioSourceList.Count; i++)
            {
                if (mAudioSourceList[i].enabled == false)
                {
                    mAudioSourceList[i].enabled = true;
                    targetAudioSource = mAudioSourceList[i];
                    break;
                }
                else if (mAudioSourceList[i].isPlaying == false)
                {
                    targetAudioSource = mAudioSourceList[i];
                    break;
                }
            }


            if (targetAudioSource == null)
            {
                targetAudioSource = gameObject.AddComponent<AudioSource>();
                mAudioSourceList.Add(targetAudioSource);
            }


            targetAudioSource.clip = soundClip.Clip;
            targetAudioSource.loop = false;
            targetAudioSource.volume = volume;
            targetAudioSource.Play();
        }

        public void PlaySoundEffect(SoundType soundType)
        {
            PlaySoundEffect(soundType, SoundEffectVolume);
        }

        /// <summary>
        /// Does nothing while GameController's SoundOn is off; the volume argument replaces
        /// SoundEffectVolume for this play only.
        /// </summary>
        public void PlaySoundEffect(SoundType soundType, float volume)
        {
            if (GameController.Instance.SoundOn == false)
            {
                return;
            }

            SoundClip soundClip = GetSoundClip(soundType);

            if (soundClip == null)
            {
                Debug.LogWarning("can't find sound clip " + soundType);
                return;
            }

            PlayAudio(soundClip, volume);
        }

        /// <summary>
        /// Mode buttons always play at volume 1.0, ignoring SoundEffectVolume.
        /// </summary>
        public void ButtonClick(bool isModeButton = false)
        {
            if (isModeButton == false)
                PlaySoundEffect(SoundType.ButtonClick);
            else
                PlaySoundEffect(SoundType.ModeButtonClick, 1.0f);
        }


        public void PlayBG()
        {
            PlayBG(BGMMenuVolume);
        }

        /// <summary>
        /// Music depends on MusicOn, while effects depend on SoundOn. Calling Play restarts the
        /// clip from the beginning even if it was already playing.
        /// </summary>
        public void PlayBG(float volume)
        {
            if (GameController.Instance.MusicOn == false)
            {
                return;
            }

            BGMAudioSource.clip = mBGMClip;
            BGMAudioSource.loop = true;
            BGMAudioSource.volume = volume;
            BGMAudioSource.Play();
        }

        public void StopBG()
        {
            BGMAudioSource.Stop();
        }

        /// <summary>
        /// FadeIn and FadeOut differ only in which flag they set. Each cancels the other and starts
        /// from the current music volume, so an interrupted fade continues from the level it had
        /// reached. When music is off, neither one changes anything, including a fade already in
        /// progress.
        /// </summary>
        public void FadeIn(float duration = 1f, float to = 0f)
        {
            if (GameController.Instance.MusicOn == false)
            {
                return;
            }

            isFadeIn = true;
            isFadeOut = false;

            fadeDuration = duration;
            fadeTimer = 0f;
            fadeStartVolume = BGMAudioSource.volume;
            fadeEndVolume = to;
        }

        public void FadeOut(float duration = 1f, float to = 0f)
        {
            if (GameController.Instance.MusicOn == false)
            {
                return;
            }

            isFadeIn = false;
            isFadeOut = true;

            fadeDuration = duration;
            fadeTimer = 0f;
            fadeStartVolume = BGMAudioSource.volume;
            fadeEndVolume = to;
        }

        public void OnGameOver()
        {
            // Set before fading, so a later StopInvincible won't raise the music back to game
            // volume.
            isGameOverFade = true;
            FadeOut(1f, BGMMenuVolume);

            // The invincibility volume tween is built on the first game over and replayed after
            // that. Auto-kill off keeps it reusable, SetUpdate(true) runs it on unscaled time, and
            // it takes the source to volume 0.3 over 0.3 seconds.
            if (invincibleTweener == null)
            {
                invincibleTweener = DOTween.To(() => InvincibleAudioSource.volume, x => InvincibleAudioSource.volume = x,
                    0.3f, 0.3f);
                invincibleTweener.SetAutoKill(false);
                invincibleTweener.SetUpdate(true);
                invincibleTweener.Pause();
            }

            invincibleTweener.Restart(true);
        }

        public void OnReset()
        {
            // Freezes the volume tween where it is, stops the sound, and clears the flag so the
            // next invincibility ends with the normal music fade.
            invincibleTweener.Pause();
            InvincibleAudioSource.Stop();
            isGameOverFade = false;
        }

        /// <summary>
        /// Plays the clip once at InvincibleVolume if SoundOn is set, and lowers the music to 0.05
        /// within 0.1 seconds; that lowering is skipped when music is off.
        /// </summary>
        public void PlayInvincible()
        {
            if (GameController.Instance.SoundOn == false)
            {
                return;
            }

            InvincibleAudioSource.clip = mInvincibleClip;
            InvincibleAudioSource.loop = false;
            InvincibleAudioSource.volume = InvincibleVolume;
            InvincibleAudioSource.Play();

            FadeOut(0.1f, 0.05f);
        }

        /// <summary>
        /// Stops the clip and, outside game over, fades the music back up to game volume over one
        /// second.
        /// </summary>
        public void StopInvincible()
        {
            InvincibleAudioSource.Stop();

            if (isGameOverFade) // game over
            {
                return;
            }

            FadeOut(1f, BGMGameVolume);
        }
    }
}
