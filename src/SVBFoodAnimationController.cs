/*
 * Makes food twist by alternating two random timers on the Animator's Twist bool. An idle wait of
 * 1 to 2 seconds keeps the bool false, then a twist of 0.5 to 1.5 seconds sets it true. Both
 * timers pause while the food is missing or destroyed in its pool.
 */
using UnityEngine;

public class SVBFoodAnimationController: MonoBehaviour {

    //参数
    public Animator mAnimator;
    private int mTwistID;

    private float mCurrentInterval;
    private float mCurrentTwistTime;
    private bool mIsTwist;

    private float mTwistIntervalMin = 1f;
    private float mTwistIntervalMax = 2f;

    private float mTwistTimeMin = 0.5f;
    private float mTwistTimeMax = 1.5f;

    public Food food;

    void Awake() {
        // This always replaces any inspector-assigned Animator with the one on this GameObject.
        mAnimator = GetComponent<Animator>();
        mTwistID = Animator.StringToHash("Twist");
    }

    void OnEnable() {
        mIsTwist = false;
        mAnimator.SetBool(mTwistID,false);

        // The first wait after enabling is shorter, 0.2 to 0.5 seconds.
        mCurrentInterval = Random.Range(0.2f,0.5f);
    }

    void Update() {
        if(food == null || food.IsDestroyInPool) {
            return;
        }

        if(mIsTwist) {
            mCurrentTwistTime -= Time.deltaTime;
            if(mCurrentTwistTime <= 0f) {
                SetNextTwistInterval();
                mAnimator.SetBool(mTwistID,false);
                mIsTwist = false;
            }
        } else {
            mCurrentInterval -= Time.deltaTime;
            if(mCurrentInterval <= 0f) {
                SetNextTwistTime();
                mAnimator.SetBool(mTwistID,true);
                mIsTwist = true;
            }
        }
    }

    private void SetNextTwistInterval() {
        mCurrentInterval = Random.Range(mTwistIntervalMin,mTwistIntervalMax);
    }

    private void SetNextTwistTime() {
        mCurrentTwistTime = Random.Range(mTwistTimeMin,mTwistTimeMax);
    }
}
