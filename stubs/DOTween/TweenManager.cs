// Stand-in for DOTween's tween manager (library not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps the live top-level tweens and advances them once a frame, after the game's Update
    /// (EngineHost.AfterUpdate): by Time.deltaTime, or Time.unscaledDeltaTime for tweens set to
    /// independent update. Tweens made during a frame's callbacks start on the next frame.
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> sTweens = new List<Tween>();

        static TweenManager()
        {
            EngineHost.AfterUpdate += Update;
        }

        /// <summary>
        /// Touching the class runs the static constructor, which hooks the frame loop.
        /// </summary>
        public static void EnsureHooked()
        {
        }

        public static void Add(Tween tween)
        {
            sTweens.Add(tween);
        }

        public static void Remove(Tween tween)
        {
            sTweens.Remove(tween);
        }

        public static void Reserve(int capacity)
        {
            if (sTweens.Capacity < capacity)
            {
                sTweens.Capacity = capacity;
            }
        }

        private static void Update()
        {
            if (sTweens.Count == 0)
            {
                return;
            }
            float scaled = Time.deltaTime;
            float unscaled = Time.unscaledDeltaTime;
            Tween[] tweens = sTweens.ToArray();
            foreach (Tween tween in tweens)
            {
                tween.Advance(tween.isIndependentUpdate ? unscaled : scaled);
            }
        }

        /// <summary>
        /// Runs a tween callback; an exception is reported like any game callback's, and the tweens
        /// go on.
        /// </summary>
        public static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        public static void Report(Exception e)
        {
            EngineHost.ExceptionCount++;
            Console.Error.WriteLine("Exception: " + e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
