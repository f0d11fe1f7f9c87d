// Stand-in for DOTween's Tween (library not available here).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// A timeline of <c>duration</c> seconds played <c>loops</c> times (-1: forever) after an
    /// optional delay. Top-level tweens advance once a frame from the tween manager, by scaled or
    /// (SetUpdate(true)) unscaled time; tweens inside a Sequence are moved by it. Values are read
    /// at startup (the first time the tween plays), so Restart returns to those start values.
    /// On completion the end value is applied exactly, OnComplete runs once, and the tween is
    /// killed unless SetAutoKill(false).
    /// </summary>
    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal bool isPlaying = true;
        internal bool active = true;
        internal Sequence parent;
        internal bool startupDone;
        internal bool isComplete;
        internal float elapsedDelay;
        internal float elapsed;
        internal float lastParentTime = float.NaN;
        internal TweenCallback onComplete;

        /// <summary>
        /// The engine object the tween writes to, if any; once it is destroyed the tween is killed
        /// quietly instead of writing to it.
        /// </summary>
        internal UnityEngine.Object target;

        internal Tween(float duration, Ease ease)
        {
            this.duration = duration < 0f ? 0f : duration;
            easeType = ease;
            TweenManager.Add(this);
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        /// <summary>
        /// Time this tween occupies inside a parent sequence.
        /// </summary>
        internal float SpanInParent
        {
            get { return delay + (loops < 0 ? duration : duration * loops); }
        }

        /// <summary>
        /// Reads the start values (called once, the first time the tween is played or moved).
        /// </summary>
        internal abstract void Startup();

        /// <summary>
        /// Applies the tween at time t (0..duration) inside one loop, before easing.
        /// </summary>
        internal abstract void ApplyLoopTime(float t);

        /// <summary>
        /// One frame for a top-level tween: the delay first, then the timeline.
        /// </summary>
        internal void Advance(float deltaTime)
        {
            if (!active || !isPlaying || parent != null)
            {
                return;
            }
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay)
                {
                    return;
                }
                deltaTime = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            GotoTime(elapsed + deltaTime);
        }

        /// <summary>
        /// Back to the start of the timeline, start values applied, not complete.
        /// </summary>
        internal void Rewind()
        {
            EnsureStartup();
            if (!active)
            {
                return;
            }
            elapsed = 0f;
            isComplete = false;
            Apply(0f);
        }

        /// <summary>
        /// Moves the timeline to <paramref name="time"/> (clamped to the whole length), applies the
        /// value and, on reaching the end, completes.
        /// </summary>
        internal void GotoTime(float time)
        {
            EnsureStartup();
            if (!active)
            {
                return;
            }
            float full = FullDuration;
            if (time < 0f)
            {
                time = 0f;
            }
            if (time >= full)
            {
                time = full;
            }
            bool wasComplete = isComplete;
            elapsed = time;
            isComplete = loops >= 0 && time >= full;

            float loopTime;
            int loopIndex;
            if (isComplete)
            {
                loopIndex = Math.Max(loops - 1, 0);
                loopTime = duration;
            }
            else if (duration > 0f)
            {
                loopIndex = (int)Math.Floor(time / duration);
                loopTime = time - loopIndex * duration;
            }
            else
            {
                loopIndex = 0;
                loopTime = 0f;
            }
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
            {
                loopTime = duration - loopTime;
            }
            Apply(loopTime);
            if (!active)
            {
                return;
            }

            if (isComplete && !wasComplete)
            {
                isPlaying = false;
                TweenManager.Invoke(onComplete);
                if (autoKill && parent == null)
                {
                    Kill();
                }
            }
        }

        /// <summary>
        /// Moved by the parent sequence to <paramref name="time"/> seconds after this tween's
        /// place in it (its own delay included).
        /// </summary>
        internal void GotoFromParent(float time)
        {
            if (time == lastParentTime)
            {
                return;
            }
            lastParentTime = time;
            float own = time - delay;
            if (own < 0f)
            {
                if (startupDone && (elapsed > 0f || isComplete))
                {
                    GotoTime(0f);
                }
                return;
            }
            GotoTime(own);
        }

        internal void Kill()
        {
            if (!active)
            {
                return;
            }
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            OnKilled();
        }

        internal virtual void OnKilled()
        {
        }

        private void EnsureStartup()
        {
            if (startupDone)
            {
                return;
            }
            startupDone = true;
            if (IsTargetGone())
            {
                KillRoot();
                return;
            }
            try
            {
                Startup();
            }
            catch (Exception e)
            {
                TweenManager.Report(e);
                KillRoot();
            }
        }

        private void Apply(float loopTime)
        {
            if (IsTargetGone())
            {
                KillRoot();
                return;
            }
            try
            {
                ApplyLoopTime(loopTime);
            }
            catch (Exception e)
            {
                TweenManager.Report(e);
                KillRoot();
            }
        }

        private bool IsTargetGone()
        {
            return !ReferenceEquals(target, null) && target == null;
        }

        private void KillRoot()
        {
            Tween root = this;
            while (root.parent != null)
            {
                root = root.parent;
            }
            root.Kill();
            active = false;
        }
    }
}
