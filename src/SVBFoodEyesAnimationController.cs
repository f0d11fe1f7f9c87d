/*
 * Fires the Animator's Wink trigger each time an interval drawn from winkIntervalRandom runs out,
 * then draws a new interval.
 */
using UnityEngine;

public class SVBFoodEyesAnimationController: SVBFoodEyesAnimationBaseController {
    public Animator mAnimator;
    private int winkID;

    public MyRandomValue winkIntervalRandom = new MyRandomValue(0.5f,1.2f);

    private float currentInterval;

    void Awake() {
        if(mAnimator == null) {
            mAnimator = GetComponent<Animator>();
        }

        winkID = Animator.StringToHash("Wink");
    }

    void OnEnable() {
        currentInterval = winkIntervalRandom.GetRandomValue();
    }

    void Update() {
        // The countdown freezes while the food is missing or destroyed in its pool.
        if(food == null || food.IsDestroyInPool) {
            return;
        }

        currentInterval -= Time.deltaTime;
        if(currentInterval <= 0f) {
            mAnimator.SetTrigger(winkID);
            currentInterval = winkIntervalRandom.GetRandomValue();
        }
    }
}
