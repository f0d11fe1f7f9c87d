/*
 * Animates one snake body segment with two independent timers. One fires the Wink trigger and runs
 * only when HasWink is set, on every segment including the head. The other fires the Rolling
 * trigger and runs only on segments that are not the head. Each timer pauses while its animation
 * is flagged as playing, so the gap between plays is the animation time plus a fresh random
 * interval. Nothing updates while the segment is missing or destroyed in its pool.
 */
using UnityEngine;

public class SVBBodyAnimationController: SnakeBodyAnimationController {
    private float mRollingTimer;
    private float mWinkTimer;

    public float RollingAnimTime = 0.75f;
    public float WinkAnimTime = 0.3f;

    [HideInInspector]
    public float mPlayIntervalMin = 1f;

    [HideInInspector]
    public float mPlayIntervalMax = 2.5f;

    private MyRandomValue winkIntervalValue = new MyRandomValue(2f,4f);


    //参数
    private int RollingID;
    private int WinkID;

    private float mCurrentInterval;
    private float mCurrentWinkInterval;
    private bool mIsPlayAnim;

    private bool mIsWink;

    public bool HasWink;

    protected override void Awake() {
        base.Awake();

        RollingID = Animator.StringToHash("Rolling");
        WinkID = Animator.StringToHash("Wink");
    }

    void OnEnable() {
        mIsPlayAnim = false;
        // Random first delays spread the first roll and the first wink of newly enabled segments
        // over different frames.
        mCurrentInterval = Random.Range(0.3f,1.5f);

        mIsWink = false;
        mCurrentWinkInterval = Random.Range(0.4f,1.0f);
    }

    public override void ResetToBegin() {
        // Restarts the Standby state at time zero on layer 0.
        mAnimator.Play("Standby",0,0f);
    }

    void OnInitInstance() {

    }

    void OnRecycleInstance() {

    }

    private float waitBeforeStart;
    void Update() {
        if(snakeBody == null || snakeBody.IsDestroyInPool) {
            return;
        }

        if(HasWink) {
            if(mIsWink) {
                mWinkTimer -= Time.deltaTime;
                if(mWinkTimer <= 0f) {
                    mIsWink = false;
                }
            } else {
                mCurrentWinkInterval -= Time.deltaTime;
                if(mCurrentWinkInterval <= 0f) {
                    PlayWinkAnimation();
                    mWinkTimer = WinkAnimTime;
                    mIsWink = true;
                    SetNextWinkInterval();
                }
            }
        }

        // The head returns here after the wink timer has run, so it never rolls.
        if(IsHead) {
            return;
        }

        if(mIsPlayAnim) {
            mRollingTimer -= Time.deltaTime;
            if(mRollingTimer <= 0f) {
                mIsPlayAnim = false;
            }
        }

        if(mIsPlayAnim) {
            return;
        }

        // Example: a drawn interval of 1.5 seconds after a 0.75-second roll puts the next roll
        // about 2.25 seconds after the previous one.
        if(mCurrentInterval <= 0f) {
            PlayRollingAnimation();
            mIsPlayAnim = true;
            mRollingTimer = RollingAnimTime;
            SetNextPlayInterval();
        }

        mCurrentInterval -= Time.deltaTime;
    }

    private void PlayRollingAnimation() {
        mAnimator.SetTrigger(RollingID);
    }

    private void PlayWinkAnimation() {
        mAnimator.SetTrigger(WinkID);
    }

    private void SetNextPlayInterval() {
        mCurrentInterval = Random.Range(mPlayIntervalMin,mPlayIntervalMax);
    }

    private void SetNextWinkInterval() {
        mCurrentWinkInterval = winkIntervalValue.GetRandomValue();
    }
}
