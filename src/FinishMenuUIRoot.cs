/*
 * Runs a finish screen that fades in, accepts a Continue click only once OnFadeIn has been called,
 * optionally plays an interstitial ad, and after a 1.2 second countdown calls OnContinue and
 * closes itself. OnEnable resets the click and countdown state on each showing. OnExit removes
 * every OnContinue subscriber, so callers must subscribe again each time the screen is shown.
 */
using UnityEngine;
using System;

public class FinishMenuUIRoot : BaseView {

    public Action OnContinue;
    public bool needPlayIntersitial = false;

    bool isCutToAction;
    float cutToActionTimer;

    bool CanClick;

    public TweenAlpha alphaTween;

    public UIToggle isPositiveToggle;

    void OnEnable()
    {
        isCutToAction = false;
        CanClick = false;
        alphaTween.ResetToBeginning();
        alphaTween.PlayForward();
        isPositiveToggle.value = true;
    }

    public void OnFadeIn()
    {
        CanClick = true;
    }

    public void Continue()
    {
        // Both the global UIManager interaction flag and this view's own fade-in flag must allow
        // the click.
        if (!SingletonUnity<UIManager>.Instance.CanInteraction || !CanClick)
            return;

        if (needPlayIntersitial)
        {
            SingletonUnity<Ads.AdsController>.Instance.PlayInterstitial();
            // If an interstitial is actually playing, neither the transition nor the click sound
            // is started here.
            if (!SingletonUnity<Ads.AdsController>.Instance.IsPlayIntersitial)   //没有插屏广告播放转场
            {
                SingletonUnity<UIFXManager>.Instance.CutTo();
                SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
            }
        }
        else
        {
            SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
            SingletonUnity<UIFXManager>.Instance.CutTo();
        }

        // The countdown starts in both branches, so OnContinue still fires 1.2 s later while an ad
        // is showing.
        isCutToAction = true;
        cutToActionTimer = 1.2f;
    }

    public void SetFinishHint(bool isPositive)
    {
        isPositiveToggle.value = isPositive;
    }

    void Update()
    {
        if (isCutToAction)
        {
            // Time.deltaTime is scaled time, so a time scale of 0 holds the countdown.
            cutToActionTimer -= Time.deltaTime;
            if (cutToActionTimer <= 0)
            {
                isCutToAction = false;
                if (OnContinue != null)
                    OnContinue();
                // OnContinue runs before the view closes.
                CloseUI();
            }
        }
    }

    public override void OnExit(object parm, Action exitFinish = null)
    {
        // Resets the flag so the next showing plays no ad unless it is set again.
        needPlayIntersitial = false;
        base.OnExit(parm, exitFinish);
        ClearEvent();
    }

    void ClearEvent()
    {
        if (OnContinue == null)
            return;
        // Removing each delegate from the invocation list leaves OnContinue null.
        Delegate[] d = OnContinue.GetInvocationList();
        for (int i = 0; i < d.Length; i++)
        {
            OnContinue -= d[i] as Action;
        }
    }

    /// <summary>
    /// An empty override, so a back action has no effect on this screen.
    /// </summary>
    public override void Back(object parm = null, Action closeFinish = null)
    {
    }
}
