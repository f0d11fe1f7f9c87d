/*
 * Switches a segment's face between normal, shock and happy. The shock and happy faces are
 * separate GameObjects turned on and off with SetActive. The normal face stays active and is
 * hidden by moving it away from its cached local position. Shock lasts 0.3 seconds, counted up
 * from zero; happy counts down from the time passed in, 0.6 seconds by default. Init must run
 * before any face call because it caches the normal face's transform and origin.
 */
using UnityEngine;

public class SausageFaceChange: MonoBehaviour {
    public SnakeBody snakeBody;

    private bool mIsShock;

    private bool mIsExciting;

    private float mShockTimer;

    private float mHappyTimer;

    private float mShockActionTime = 0.3f;
    private float mHappyActionTime = 0.6f;//默认是600ms

    public GameObject NormalFaceGO;
    public Transform NormalFaceTs;
    public GameObject ShockFaceGO;
    public GameObject HappyFaceGO;

    private Vector3 normalFaceOriginPos;

    public void Init() {
        NormalFaceTs = NormalFaceGO.transform;
        normalFaceOriginPos = NormalFaceTs.localPosition;

        // ClearState puts the normal face back at the origin cached just above.
        ClearState();
    }

    void Update() {
        // The timers freeze while the segment is missing or destroyed in its pool.
        if(snakeBody == null || snakeBody.IsDestroyInPool) {
            return;
        }

        if(mIsShock) {
            mShockTimer += Time.deltaTime;
            if(mShockTimer >= mShockActionTime) {
                mIsShock = false;
                SetDefaultState();
            }
        } else if(mIsExciting) {
            mHappyTimer -= Time.deltaTime;
            if(mHappyTimer <= 0f) {
                mIsExciting = false;
                SetDefaultState();
            }
        }
    }

    void SetDefaultState() {
        ShowNormalFace();
    }

    public void PlayShockFace() {
        ClearState();
        mShockTimer = 0f;
        ShowShockFace();
        mIsShock = true;
    }

    public void PlayHappyFace() {
        PlayHappyFace(mHappyActionTime);
    }

    public void PlayHappyFace(float animTime) {
        // Each Play call clears the other face first, so a new face always restarts its own timer.
        ClearState();
        mHappyTimer = animTime;
        ShowHappyeFace();
        mIsExciting = true;
    }

    public void ClearState() {
        mIsExciting = false;
        mIsShock = false;
        SetDefaultState();
    }

    //显示默认的脸  隐藏其他两张
    private void ShowNormalFace() {
        ObjectHide(ShockFaceGO);
        ObjectHide(HappyFaceGO);
        ObjectShow(NormalFaceGO,true);
    }


    private void ShowShockFace() {
        ObjectHide(NormalFaceGO,true);
        ObjectHide(HappyFaceGO);
        ObjectShow(ShockFaceGO);
    }

    private void ShowHappyeFace() {
        ObjectHide(NormalFaceGO,true);
        ObjectHide(ShockFaceGO);
        ObjectShow(HappyFaceGO);
    }

    private void ObjectShow(GameObject go,bool isNormalFace = false) {
        // For the normal face the go argument is ignored, and only the transform's position is
        // restored.
        if(isNormalFace) {
            NormalFaceTs.localPosition = normalFaceOriginPos;
            return;
        }

        if(go.activeSelf) {
            return;
        }

        go.SetActive(true);
    }

    private void ObjectHide(GameObject go,bool isNormalFace = false) {
        if(isNormalFace) {
            // Shifts the local position by 10000 on x and -100 on y, which hides the face without
            // deactivating its GameObject.
            NormalFaceTs.localPosition = normalFaceOriginPos + new Vector3(10000f,-100f,0f);
            return;
        }

        if(go.activeSelf) {
            go.SetActive(false);
        }
    }

}
