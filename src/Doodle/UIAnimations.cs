using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Doodle
{
    /// <summary>
    /// The dialog pop in and out: a scale from 80 % and a fade of the dialog's panel. The tweens
    /// ignore Time.timeScale, like the real-time wait of a window's hide, so they also run while
    /// the game is paused.
    /// </summary>
    public static class UIAnimations
    {
        public const float DialogShowTime = 0.25f;
        public const float DialogHideTime = 0.15f;

        private static readonly Vector3 mDialogSmallScale = Vector3.one * 0.8f;

        /// <summary>
        /// The running tweens of each dialog, killed when the next one starts so a hide never
        /// fights a show still in progress.
        /// </summary>
        private static Dictionary<Transform, Tween> mScaleTweens = new Dictionary<Transform, Tween>();
        private static Dictionary<UIPanel, Tween> mFadeTweens = new Dictionary<UIPanel, Tween>();

        /// <summary>
        /// Grows the dialog from 80 % to full size while its panel fades in.
        /// </summary>
        public static void DoDialogShow(Transform dialog, UIPanel panel)
        {
            dialog.localScale = mDialogSmallScale;
            Play(mScaleTweens, dialog, dialog.DOScale(Vector3.one, DialogShowTime).SetEase(Ease.OutCubic));

            if (panel != null)
            {
                panel.alpha = 0f;
                Play(mFadeTweens, panel, DOTween.To(() => panel.alpha, x => panel.alpha = x, 1f, DialogShowTime));
            }
        }

        /// <summary>
        /// Shrinks the dialog back to 80 % while its panel fades out; returns how long that takes,
        /// which is how long the window waits before it is hidden.
        /// </summary>
        public static float DoDialogHide(Transform dialog, UIPanel panel)
        {
            Play(mScaleTweens, dialog, dialog.DOScale(mDialogSmallScale, DialogHideTime).SetEase(Ease.InCubic));

            if (panel != null)
            {
                Play(mFadeTweens, panel, DOTween.To(() => panel.alpha, x => panel.alpha = x, 0f, DialogHideTime));
            }
            return DialogHideTime;
        }

        private static void Play<T>(Dictionary<T, Tween> running, T target, Tween tween)
        {
            Tween previous;
            if (running.TryGetValue(target, out previous))
            {
                previous.Kill();
                running.Remove(target);
            }

            running[target] = tween;
            tween.SetUpdate(true).OnComplete(() =>
            {
                Tween current;
                if (running.TryGetValue(target, out current) && current == tween)
                {
                    running.Remove(target);
                }
            });
        }
    }
}
