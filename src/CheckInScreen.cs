/*
 * Base behaviour that checks every few frames whether the object's position is inside the main
 * camera's viewport. When that result changes it calls the virtual EnterScreen or ExitScreen hook,
 * which subclasses override. The last result is exposed through IsInScreen.
 */
using UnityEngine;

public class CheckInScreen: MonoBehaviour {
 
    protected int mCheckFrameIntervalMin = 5;
    protected int mCheckFrameIntervalMax = 10;

    protected bool mIsInScreen;

    protected bool IsInScreen
    {
        get
        {
            return mIsInScreen;
        }
    }

    protected virtual void OnEnable() {
        // Cleared on enable, so an object that is already on screen gets EnterScreen again at its
        // next check.
        mIsInScreen = false;
    }

    protected virtual void Start() {
        SelectNextCheckInterval();
    }

    private Camera mainCamera;
    private int mCheckFrameInterval;
    protected virtual void Update() {
        mCheckFrameInterval--;
        if(mCheckFrameInterval <= 0) {
            bool isInScreen = Check();

            if(isInScreen && !mIsInScreen) {
                EnterScreen();
            }

            if(!isInScreen && mIsInScreen) {
                ExitScreen();
            }

            mIsInScreen = isInScreen;
            SelectNextCheckInterval();
        }
    }

    protected virtual void EnterScreen() {

    }

    protected virtual void ExitScreen() {

    }


    /// <summary>
    /// 检测是否在摄像机范围内
    /// </summary>
    /// <returns></returns>
    private bool Check() {
        if(mainCamera == null) {
            mainCamera = Camera.main;
        }

        Vector3 position = mainCamera.WorldToViewportPoint(transform.position);

        // The bounds are strict, so a point exactly on a viewport edge counts as off screen.
        if(position.x > 0f && position.x < 1f && position.y > 0f && position.y < 1f) {
            return true;
        }

        return false;
    }

    private void SelectNextCheckInterval() {
        // Integer Random.Range excludes the maximum, so checks come every 5 to 9 frames.
        mCheckFrameInterval = Random.Range(mCheckFrameIntervalMin, mCheckFrameIntervalMax);
    }


}
