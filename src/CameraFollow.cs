/*
 * Makes the camera trail the target snake along Z with Vector3.SmoothDamp, keeping X and Y fixed.
 * The Z gap is captured on the first follow and kept after that, and the camera never moves back
 * toward negative Z. The target comes from the OnMainSnakeChange message. OnResetGame restores the
 * start position, clears the offset and velocity, and resets the linked CameraAdapt and
 * CameraEffect.
 */
using UnityEngine;
public class CameraFollow : MonoBehaviour
{
    public CameraAdapt cameraAdapt;
    public CameraEffect cameraEffect;
    /// <summary>
    /// Velocity state that SmoothDamp carries from frame to frame; Reset zeroes it so a new run
    /// does not inherit the old momentum.
    /// </summary>
    Vector3 mVelocity = Vector3.zero;
    float mSmoothTime = 0.3f;
    Snake mTargetSnake;
    float mOffsetZ = 0;

    /// <summary>
    /// While true, the next Follow records the Z gap between camera and snake. For example, camera
    /// z -10 and snake z 2 give an offset of -12.
    /// </summary>
    bool mFirstSetOffset = true;

    public float followSpeed = 10f * 1000;

    Vector3 mOriginPosition;

    public Transform mTransform;
    void Awake()
    {
        mTransform = GetComponent<Transform>();
    }

    // Use this for initialization
    void Start()
    {
        // Start position saved here so Reset can return to it.
        mOriginPosition = mTransform.position;
        lastTargetPosition = mTransform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Following stops while the game is paused, before any target is set, and while the target
        // has no head.
        if (Singleton<Game>.Instance.GetGameState() != GameState.Pause && mTargetSnake != null && mTargetSnake.HasHead)
        {
            Follow(Time.deltaTime);
        }
    }

    Vector3 lastTargetPosition;

    void Follow(float dt)
    {
        if (mFirstSetOffset)
        {
            mFirstSetOffset = false;
            mOffsetZ = mTransform.position.z - mTargetSnake.Position.z;
        }
        float targetPositionZ = mOffsetZ + mTargetSnake.Position.z;
        // Example with offset -12: the snake at z 5 puts the camera target at -7. If the snake
        // falls back to z 3 the target would be -9, so it is clamped to the current -7 and the
        // camera holds.
        if (targetPositionZ < mTransform.position.z)
        { // don't let him approach before
            targetPositionZ = mTransform.position.z;
        }
        Vector3 targetPosition = new Vector3(mTransform.position.x, mTransform.position.y, targetPositionZ);
        // The smooth time is read from SnakeSetting every frame, so changing it takes effect at
        // once. Max speed is infinite, so only the smooth time limits how fast the camera catches
        // up.
        mTransform.position = Vector3.SmoothDamp(mTransform.position, targetPosition, ref mVelocity, SingletonUnity<SnakeSetting>.Instance.CameraSmoothTime, Mathf.Infinity, dt);
    }

    /// <summary>
    /// Exponential approach to a moving target: t is scaled time, v is the target's motion per unit
    /// of t, and the remaining offset f decays by e^-t, so a larger speed pulls the result closer
    /// to targetPosition.
    /// </summary>
    Vector3 SmoothApproach(Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float speed)
    {
        float t = Time.deltaTime * speed;
        Vector3 v = (targetPosition - pastTargetPosition) / t;
        Vector3 f = pastPosition - pastTargetPosition + v;
        return targetPosition - v + f * Mathf.Exp(-t);
    }


    /// <summary>
    /// Moves Z forward at a fixed 4 units per second, whatever the target does.
    /// </summary>
    public void Follow2()
    {
        var cPos = mTransform.position;
        cPos.z += 4f * Time.deltaTime;
        mTransform.position = cPos;
    }

    void OnTargetChange(Snake targetSnake)
    {
        mTargetSnake = targetSnake;
    }

    void Reset()
    {
        mTransform.position = mOriginPosition;
        lastTargetPosition = mTransform.position;
        // Clearing the flag makes the offset be measured again against whichever snake is followed
        // next.
        mFirstSetOffset = true;
        mVelocity = Vector3.zero;
        // Both links are optional inspector references, so each is reset only if assigned.
        if (cameraAdapt != null)
        {
            cameraAdapt.Reset();
        }
        if (cameraEffect != null)
        {
            cameraEffect.Reset();
        }
    }

    void OnEnable()
    {
        Messenger.AddListener<Snake>(MsgType.OnMainSnakeChange, OnTargetChange);
        Messenger.AddListener(MsgType.OnResetGame, Reset);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<Snake>(MsgType.OnMainSnakeChange, OnTargetChange);
        Messenger.RemoveListener(MsgType.OnResetGame, Reset);
    }
}
