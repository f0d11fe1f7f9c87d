/*
 * Makes a food object bob on its local Y axis. After a short random wait, DoFloat picks a height
 * and a smoothing time. Update then eases the transform up to that height with SmoothDamp and back
 * down to zero. Each return to zero starts a new float with fresh random values. Updates pause
 * while the food is missing or destroyed in its pool.
 */
using UnityEngine;
using DG.Tweening;

public class FoodSVBAnimationController: MonoBehaviour {
    public Transform mTransform;
    private bool mIsActive;

    private float floatRangeMin = 0.3f;
    private float floatRangeMax = 0.4f;
    private float floatTimeMin = 0.5f;
    private float floatTimeMax = 1.0f;

    private bool mIsDoFloat;
    private float mFloatSmoothVelocity;
    private float mFloatDuration;
    private float mFloatRange;
    private bool mIsMoveUp = true;
    Vector3 mFloatPosition = new Vector3();


    private float mIntervalMin = 0.2f;
    private float mIntervalMax = 0.5f;

    private float mCurrentInterval;

    Sequence floatSeq;

    public Food food;

    void Awake() {
        mTransform = GetComponent<Transform>();
    }

    void OnEnable() {
        mIsActive = true;
        // Local position is reset to the food's origin, and the float moves local Y.
        mTransform.localPosition = Vector3.zero;
        // The first float starts 0.1 to 0.3 seconds after enabling.
        mCurrentInterval = Random.Range(0.1f,0.3f);
    }

    void OnDisable() {
        mIsActive = false;
    }

    void Update() {
        if(food == null || food.IsDestroyInPool) {
            return;
        }

        if(mIsDoFloat) {
            mFloatPosition = mTransform.localPosition;
            float floatPositionY = mFloatPosition.y;
            float targetPositionY;

            if(mIsMoveUp) {
                // The rise targets a height between 0.3 and 0.4 units above the local origin.
                targetPositionY = mFloatRange;
                floatPositionY = Mathf.SmoothDamp(
                    floatPositionY, targetPositionY,
                    ref mFloatSmoothVelocity, mFloatDuration
                );
                mFloatPosition.y = floatPositionY;
                mTransform.localPosition = mFloatPosition;
                // SmoothDamp only approaches its target, so a 0.001 tolerance ends the rise. The
                // velocity is zeroed so the descent starts from rest.
                if(Mathf.Abs(floatPositionY - targetPositionY) <= 0.001) {
                    mIsMoveUp = false;
                    mFloatSmoothVelocity = 0f;
                }
            } else {
                targetPositionY = 0f;
                floatPositionY = Mathf.SmoothDamp(
                    floatPositionY, targetPositionY,
                    ref mFloatSmoothVelocity, mFloatDuration
                );
                mFloatPosition.y = floatPositionY;
                mTransform.localPosition = mFloatPosition;
                if(Mathf.Abs(floatPositionY) <= 0.001) {
                    // Reaching zero starts another float at once, so once floating begins the idle
                    // countdown below is not used again.
                    DoFloat();
                }
            }
        } else {
            mCurrentInterval -= Time.deltaTime;
            if(mCurrentInterval <= 0f) {
                DoFloat();
                // This interval is only read while mIsDoFloat is false.
                SetNextWinkInterval();
            }
        }
    }

    void DoFloat() {
        if(mIsActive == false) {
            return;
        }

        mFloatDuration = Random.Range(floatTimeMin,floatTimeMax);
        mFloatRange = Random.Range(floatRangeMin,floatRangeMax);

        mIsDoFloat = true;
        mIsMoveUp = true;
        mFloatSmoothVelocity = 0f;
    }



    private void SetNextWinkInterval() {
        mCurrentInterval = Random.Range(mIntervalMin,mIntervalMax);
    }
}
