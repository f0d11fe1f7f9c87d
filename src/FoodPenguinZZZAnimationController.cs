/*
 * Controls a sleeping penguin. Each time it is enabled, it has an even chance to sit up and stay
 * sat up until the next enable. Otherwise it starts a 1–2 second countdown. Then, while on screen,
 * it fires Bow each time the countdown expires, provided the previous state on layer 0 has
 * finished.
 */
using UnityEngine;

public class FoodPenguinZZZAnimationController : CheckInScreen
{
    public Animator Animator;
    private float mCurrentInterval;
    private int mSitUpAnimID;
    private int mBowAnimID;
    private bool mIsPlayAnim;
    private bool mIsSitUp;

    private float mPlayIntervalMin = 1;
    private float mPlayIntervalMax = 2;

    // Use this for initialization
    void Awake()
    {
        mBowAnimID = Animator.StringToHash("Bow");
        mSitUpAnimID = Animator.StringToHash("SitUp");
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        mIsPlayAnim = false;
        mIsSitUp = false;
        // Clears SitUp so a re-enabled object starts lying down before the new random choice.
        Animator.SetBool(mSitUpAnimID,false);
        
        // The result is 0 or 1, so both branches are equally likely.
        var rand = Random.Range(0,2);
        if (rand == 0)
        {
            PlaySitUpAnimation();
        }
        else if (rand == 1)
        {
            SetNextPlayInterval();
        }
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        // Once sat up, every later frame stops here, so Bow never plays until the object is
        // re-enabled.
        if (mIsSitUp)
            return;

        if (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            mIsPlayAnim = false;
        }

        if (mIsPlayAnim) return;;

        if (mIsInScreen)
        {
            if (mCurrentInterval <= 0)
            {
                PlayAnimation();
                SetNextPlayInterval();
            }
        }

        // The countdown keeps running off screen, so Bow can fire on the first frame the penguin
        // comes back into view.
        mCurrentInterval -= Time.deltaTime;
    }

    private void SetNextPlayInterval()
    {
        mCurrentInterval = Random.Range(mPlayIntervalMin, mPlayIntervalMax);
    }

    private void PlaySitUpAnimation()
    {
        mIsSitUp = true;
        Animator.SetBool(mSitUpAnimID,true);
    }

    private void PlayAnimation()
    {
        Animator.SetTrigger(mBowAnimID);
        mIsPlayAnim = true;
    }
}
