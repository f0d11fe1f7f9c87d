/*
 * Blinks a food's eyes by toggling the eye material's _Number float between 0 and 1. After a
 * random wait of 1 to 2.5 seconds, Wink sets a count of one or two blinks. Update then flips the
 * value every 0.2 seconds and uses up one count on each reopening. When the count runs out it
 * returns to the wait.
 */
using UnityEngine;

public class SVBFoodEyesAnimationControllerWithMaterial: SVBFoodEyesAnimationBaseController {
    private float mWinkIntervalMin = 1f;
    private float mWinkIntervalMax = 2.5f;

    private float mWinkInterval = 0.2f;

    private float mCurrentInterval;

    public Renderer EyesRenderer;

    private Material mEyesMaterial;

    private bool mIsWink;

    private float mWinkTimer;
    private float mWinkCount;
    private bool mIsOpen;

    void Awake() {
        // Renderer.material gives a per-renderer instance, so blinking affects only this object.
        mEyesMaterial = EyesRenderer.material;
    }

    void OnEnable() {
        mIsWink = false;

        SetDefaultState();
        SetNextWinkInterval();
    }

    void OnDisable() {
        StopAllCoroutines();
    }

    void Update() {
        if(mIsWink == false) {
            if(mCurrentInterval <= 0f) {
                Wink();
                // The next wait is drawn when the blink starts, and it only counts down after the
                // blink ends.
                SetNextWinkInterval();
                mIsWink = true;
            } else {
                mCurrentInterval -= Time.deltaTime;
            }

            return;
        }

        if(mIsWink) {
            mWinkTimer += Time.deltaTime;
            if(mWinkTimer >= mWinkInterval) {
                mWinkTimer = 0f;

                if(mIsOpen) {
                    mEyesMaterial.SetFloat("_Number",1f);
                    mIsOpen = false;
                } else {
                    mIsOpen = true;
                    mEyesMaterial.SetFloat("_Number",0f);
                    mWinkCount--;

                    if(mWinkCount <= 0f) {
                        mIsWink = false;
                        SetDefaultState();
                    }
                }
            }
        }
    }

    public void Wink() {
        // Integer Random.Range excludes 3, so the count is 1 or 2. Two blinks take 0.8 seconds.
        mWinkCount = Random.Range(1,3);

        mWinkTimer = 0f;
        mEyesMaterial.SetFloat("_Number",0f);
        mIsOpen = true;
    }

    void SetDefaultState() {
        mEyesMaterial.SetFloat("_Number",0f);
    }

    void SetNextWinkInterval() {
        mCurrentInterval = Random.Range(mWinkIntervalMin,mWinkIntervalMax);
    }
}
