/*
 * Animates a body's eyes by writing a face index to the _Number float of the eye material. While
 * no face is on, a countdown starts a wink. PlayShockFace and PlayHappyFace call ClearState first,
 * so they interrupt whatever face is showing and at most one face flag is ever set. Update then
 * times the active face and returns the material to 0 when it ends.
 */
using UnityEngine;

public class SVBBodyEyesAnimationController: SVBBodyEyesAnimationBaseController {
    private float mWinkIntervalMin = 1f;
    private float mWinkIntervalMax = 2.5f;

    private float mShockContinueTime = 0.3f;
    private float mExcitingContinueTime = 0.6f;

    private float mWinkActionInterval = 0.2f;
    private float mShockActionTime = 0.2f;
    private float mHappyActionTime = 0.3f;

    private float mCurrentInterval;

    public Snake snake;

    public Renderer EyesRenderer;

    private Material mEyesMaterial;

    private bool mIsShock;
    private bool mIsWink;

    private bool mIsExciting;

    private float mWinkTimer;
    private float mWinkCount;
    private bool mIsOpen;

    private float mShockTimer;

    private float mHappyTimer;

    void Awake() {
        // Renderer.material gives this renderer its own material instance, so face changes do not
        // reach other objects that share the material.
        mEyesMaterial = EyesRenderer.material;
    }

    void OnEnable() {
        mIsWink = false;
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
            return mIsShock || mIsWink || mIsExciting;
        }
    }

    void Update() {
        if(AnyFaceOn == false) {
            // The next interval is drawn when a wink starts, and it only counts down while no face
            // is on.
            if(mCurrentInterval <= 0f) {
                PlayWinkFace();
                SetNextWinkInterval();
            } else {
                mCurrentInterval -= Time.deltaTime;
            }

            return;
        }

        if(mIsWink) {
            mWinkTimer += Time.deltaTime;
            // Each 0.2-second step flips the eyes, and one count is used up on each reopening.
            // Example: a count of 2 flips to 1 at 0.2 s, to 0 at 0.4 s, to 1 at 0.6 s, and ends at
            // 0.8 s.
            if(mWinkTimer >= mWinkActionInterval) {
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
        } else if(mIsShock) {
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
        mEyesMaterial.SetFloat("_Number",0f);
    }

    private void SetNextWinkInterval() {
        mCurrentInterval = Random.Range(mWinkIntervalMin,mWinkIntervalMax);
    }

    void PlayWinkFace() {
        ClearState();

        // Integer Random.Range excludes the maximum, so this gives one or two winks.
        mWinkCount = Random.Range(1,3);
        mWinkTimer = 0f;
        mIsOpen = true;
        mEyesMaterial.SetFloat("_Number",0f);
        mIsWink = true;
    }

    public override void PlayShockFace() {
        ClearState();
        mShockTimer = 0f;
        // Held for mShockActionTime, 0.2 seconds.
        mEyesMaterial.SetFloat("_Number",2f);
        mIsShock = true;
    }

    public override void PlayHappyFace() {
        ClearState();
        mHappyTimer = 0f;
        // Held for mHappyActionTime, 0.3 seconds.
        mEyesMaterial.SetFloat("_Number",3f);
        mIsExciting = true;
    }

    private void ClearState() {
        mIsExciting = false;
        mIsWink = false;
        mIsShock = false;
        SetDefaultState();
    }
}
