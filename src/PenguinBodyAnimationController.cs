/*
 * Animates one penguin snake body segment using mAnimator, IsHead and snakeBody from
 * SnakeBodyAnimationController. The head segment holds the Slide bool on every frame. Other
 * segments fire Left or Right while the model faces 45 degrees or more away from +z. Otherwise, on
 * a random 1–2.5 second countdown, they pick Fly, PaiDuZi or Rolling (1/6 each), or a slide (1/2)
 * that keeps Slide true for 1–3 seconds. mIsPlayAnim waits for layer 0's state to finish before
 * the next pick.
 */
using UnityEngine;

public class PenguinBodyAnimationController : SnakeBodyAnimationController
{
    private float mCurrentInterval;
    private bool mIsPlayAnim;
    private bool mIsSlide;
    private float mCurrentSlideTime;


    private int mRollingAnimID;
    private int mFlyAnimID;
    private int mPaiDuZiAnimID;
    private int mSlideAnimID;
    private int mTurnLeftAnimID;
    private int mTurnRightAnimID;

    private float mPlayIntervalMin = 1;
    private float mPlayIntervalMax = 2.5f;

    private float mSlideTimeMin = 1;
    private float mSlideTimeMax = 3;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        mRollingAnimID = Animator.StringToHash("Rolling");
        mFlyAnimID = Animator.StringToHash("Fly");
        mPaiDuZiAnimID = Animator.StringToHash("PaiDuZi");
        mSlideAnimID = Animator.StringToHash("Slide");
        mTurnLeftAnimID = Animator.StringToHash("Left");
        mTurnRightAnimID = Animator.StringToHash("Right");
    }

    void OnEnable()
    {
        mIsPlayAnim = false;
        mIsSlide = false;
        // Clears any slide left over from before the segment was disabled.
        mAnimator.SetBool(mSlideAnimID,false);
    }

    void Update()
    {
        if (IsHead)
        {
            mAnimator.SetBool(mSlideAnimID,true);
            return;
        }

        var turn = CheckTurn();
        // The turn check comes before the slide timer and the countdown, so both pause while
        // turning. The trigger is set again on every frame the angle stays past the threshold.
        if (turn != 0)
        {
            PlayTurnAnim(turn);
            return;
        }

        // While sliding, Update returns early. When the timer expires, it falls through in the
        // same frame and can pick a new animation at once if the countdown is already done.
        if (mIsSlide)
        {
            mCurrentSlideTime -= Time.deltaTime;
            if (mCurrentSlideTime <= 0)
            {
                mAnimator.SetBool(mSlideAnimID,false);
                mIsSlide = false;
                mIsPlayAnim = false;
            }
            else
            {
                return;
            }
        }

        if (mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            mIsPlayAnim = false;
        }

        if (mIsPlayAnim)
            return;

        if (mCurrentInterval <= 0)
        {
            PlayAnimation();
            mIsPlayAnim = true;
            SetNextPlayInterval();
        }

        mCurrentInterval -= Time.deltaTime;
    }

    private void PlayAnimation()
    {
        // Values 3, 4 and 5 reach the default case, so a slide has 3 chances in 6.
        var index = Random.Range(0, 6);
        switch (index)
        {
            case 0:
                mAnimator.SetTrigger(mFlyAnimID);
                break;
            case 1:
                mAnimator.SetTrigger(mPaiDuZiAnimID);
                break;
            case 2:
                mAnimator.SetTrigger(mRollingAnimID);
                break;
            default:
                {
                    mIsSlide = true;
                    mAnimator.SetBool(mSlideAnimID,true);
                    SetSlideTime();
                }
                break;
        }

    }

    private int CheckTurn()
    {
        var forward = snakeBody.Model.transform.forward;
        var x = forward.x;
        var z = forward.z;

        //方向
        var angle = Mathf.Atan2(x, z) * Mathf.Rad2Deg;
        var degree = 45;
        if (angle <= -1 * degree)
        {
            return -1;
        }
        else if (angle >= degree)
        {
            return 1;
        }

        return 0;
    }

    private void SetNextPlayInterval()
    {
        mCurrentInterval = Random.Range(mPlayIntervalMin, mPlayIntervalMax);
    }

    private void SetSlideTime()
    {
        // The slide lasts a random time in [1, 3] seconds.
        mCurrentSlideTime = Random.Range(mSlideTimeMin, mSlideTimeMax);
    }

    private void PlayTurnAnim(int turn)
    {
        if (turn == -1)
        {
            mAnimator.SetTrigger(mTurnLeftAnimID);
        }
        else if (turn == 1)
        {
            mAnimator.SetTrigger(mTurnRightAnimID);
        }
    }
}
