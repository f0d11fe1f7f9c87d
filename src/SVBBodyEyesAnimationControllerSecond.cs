/*
 * Eye controller that keeps the material's _Number at 1 by default. On request it shows 0 for a
 * shock face, held 0.2 seconds, or 2 for a happy face, held 0.3 seconds. It never winks; Update
 * only times the active face and then restores the default.
 */
using UnityEngine;

public class SVBBodyEyesAnimationControllerSecond: SVBBodyEyesAnimationBaseController {
    private float mWinkIntervalMin = 1f;
    private float mWinkIntervalMax = 2.5f;

    private float mShockContinueTime = 0.3f;
    private float mExcitingContinueTime = 0.6f;

    private float mShockActionTime = 0.2f;
    private float mHappyActionTime = 0.3f;

    private float mCurrentInterval;

    public Snake snake;

    public Renderer EyesRenderer;

    private Material mEyesMaterial;

    private bool mIsShock;

    private bool mIsExciting;


    private float mShockTimer;

    private float mHappyTimer;

    void Awake() {
        // Renderer.material gives a per-renderer instance, so face changes affect only this
        // object.
        mEyesMaterial = EyesRenderer.material;
    }

    void OnEnable() {
        mIsShock = false;

        ClearState();
        SetDefaultState();
        SetNextWinkInterval();
    }

    void OnDisable() {
        StopAllCoroutines();
    }

    bool AnyFaceOn { //当前是否播放了眨眼一类的 
        get {
            return mIsShock  || mIsExciting;
        }
    }

    void Update() {

        // Shock is checked before happy, but ClearState in each Play method keeps only one flag
        // set at a time.
        if(mIsShock) {
            mShockTimer += Time.deltaTime;
            if(mShockTimer >= mShockActionTime) {
                mIsShock = false;
                SetDefaultState();
            }
        } else if(mIsExciting) {
            mHappyTimer += Time.deltaTime;
            if(mHappyTimer >= mHappyActionTime) {
                mIsExciting = false;
                SetDefaultState();
            }
        }
    }

    void SetDefaultState() {
        mEyesMaterial.SetFloat("_Number",1f);
    }

    private void SetNextWinkInterval() {
        mCurrentInterval = Random.Range(mWinkIntervalMin,mWinkIntervalMax);
    }

    public override void PlayShockFace() {
        // ClearState runs first, so a shock interrupts a running happy face and its timer restarts
        // from zero.
        ClearState();
        mShockTimer = 0f;
        mEyesMaterial.SetFloat("_Number",0f);
        mIsShock = true;
    }

    public override void PlayHappyFace() {
        ClearState();
        mHappyTimer = 0f;
        mEyesMaterial.SetFloat("_Number",2f);
        mIsExciting = true;
    }

    private void ClearState() {
        mIsExciting = false;
        mIsShock = false;
        SetDefaultState();
    }
}
