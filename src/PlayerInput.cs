/*
 * Turns the shared finger-drag input into a horizontal target for its snake. init subscribes to
 * finger-down and records the snake's x at once; each finger-down resets the drag origin to the
 * snake's current x, and HorizontalTarget adds the scaled horizontal drag to that origin. clear
 * undoes init, and getReady keeps both calls from repeating.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {
    public bool getReady = false;
    [HideInInspector]
    public Snake Snake;

    private float mStartDragPosX = 0;

    public float CentimeterToMeter {
        get {
            return SnakeSetting.Instance.CentimeterToMeter;
        }
    }

    public bool IsDown {
        get {
            return GameInput.Instance.IsDown;
        }
    }

    public float HorizontalTarget {
        get {
            // Example: origin 1.0, Horizontal 2 and CentimeterToMeter 0.5 give a target of 2.0.
            return mStartDragPosX + GameInput.Instance.Horizontal * CentimeterToMeter;
        }
    }

    void OnEnable() {
    }

    void OnDisable() {
    }

    public void init() {
        if (getReady) {
            return;
        }
        getReady = true;
        Messenger.AddListener(MsgType.OnFingerDown, On_Down);

        // Called directly so the drag origin matches the snake's position even before the first
        // finger-down after init.
        On_Down();
    }

    public void clear() {
        if (!getReady) {
            return;
        }
        getReady = false;
        Messenger.RemoveListener(MsgType.OnFingerDown, On_Down);
    }

    void On_Down() {
        // Without a head the origin and the move controller are left unchanged.
        if (Snake.HasHead) {
            mStartDragPosX = Snake.Position.x;
            Snake.Head.SnakeMoveController.On_Down();
        }
    }

    /// <summary>
    /// Shifts the origin by the given amount so the target follows while the drag carries on.
    /// </summary>
    public void Rectification(float value) {
        mStartDragPosX += value;
    }
}
