/*
 * Sets one body's Rigidbody velocity each physics step while enabled through SetActive. Pause
 * zeroes velocity, and when the game is not running or input is not ready the body moves straight
 * forward at the snake's speed. While input is held, horizontal velocity smooth-damps toward the
 * input target kept inside the board, and the gap between the last target and the actual position
 * is reported back to the input as rectification. Forward speed drops as horizontal speed rises
 * and is smooth-damped toward that value.
 */
using UnityEngine;

public class SnakeBodyMoveController : MonoBehaviour
{
    public SnakeBody SnakeBody;

    private float mHorizontalSmoothVelocity = 0F;
    private float mVerticalSmoothVelocity = 0F;
    private Collider mCollider;
    private bool mActive = false;
    private float mLastMoveNeedRectification = 0F;
    private float mLastHorizontalTarget = 0F;
    private float mSnakeWidth = 0F;

    public Transform mTransform;
    public Rigidbody mRigidbody;

    private void Awake()
    {
        mCollider = GetComponent<Collider>();
        mTransform = GetComponent<Transform>();        
        mRigidbody = GetComponent<Rigidbody>();
        // Body width along x, measured once; it narrows the allowed horizontal range.
        mSnakeWidth = mCollider.bounds.size.x;
    }

    private void FixedUpdate()
    {
        if (!mActive)
        {
            return;
        }
        Move();
    }

    private void Move()
    {
        // Bodies already destroyed into the pool are not moved.
        if (SnakeBody == null || SnakeBody.IsDestroyInPool)
        {
            return;
        }

        Vector3 moveVelocity = Vector3.zero;

        if (Singleton<Game>.Instance.GetGameState() == GameState.Pause)
        {
            mRigidbody.velocity = moveVelocity;
            return;
        }

        if (Singleton<Game>.Instance.GetGameState() != GameState.Running
            || SnakeBody.Snake.PlayerInput == null
            || !SnakeBody.Snake.PlayerInput.getReady)
        {
            moveVelocity.z = (SnakeBody.Snake.ForwardSpeed);
            mRigidbody.velocity = moveVelocity;
            return;
        }

        if (SingletonUnity<GameInput>.Instance.IsDown)
        {
            //计算水平velocity
            float currentHorizontalPosition = mTransform.position.x;
            //修正上一次的位置差
            mLastMoveNeedRectification += (currentHorizontalPosition - mLastHorizontalTarget);
            // Reports how far physics left the body from where it was aimed, then clears the
            // amount for this frame.
            SnakeBody.Snake.PlayerInput.Rectification(mLastMoveNeedRectification);
            mLastMoveNeedRectification = 0;
            //获取位置偏移
            float horizontalTarget = SnakeBody.Snake.PlayerInput.HorizontalTarget;
            //决定目标横向位置
            float limitX = SingletonUnity<SpawnSetting>.Instance.Cell.width * SingletonUnity<SpawnSetting>.Instance.Column * 0.5f - mSnakeWidth;
            if (Mathf.Abs(horizontalTarget) > limitX)
            {
                // Pulls the target back inside the limit and stores the cut for the next
                // rectification; e.g. target -3 with limit 2.5 becomes -2.5 and +0.5 is stored.
                float beyond = Mathf.Abs(Mathf.Abs(horizontalTarget) - limitX);
                float limitHorizontalTarget = beyond * Mathf.Sign(horizontalTarget);
                horizontalTarget -= limitHorizontalTarget;
                mLastMoveNeedRectification -= limitHorizontalTarget;
            }

            float targetHorizontalPosition = Mathf.SmoothDamp(currentHorizontalPosition, horizontalTarget, ref mHorizontalSmoothVelocity, SingletonUnity<SnakeSetting>.Instance.SmoothHorizontalTime);

            mLastHorizontalTarget = targetHorizontalPosition;

            // The speed needed to reach the damped position in one step, then capped at
            // SnakeHorizontalSpeedMax either way.
            moveVelocity.x = (targetHorizontalPosition - currentHorizontalPosition) / Time.deltaTime;
            moveVelocity.x = Mathf.Clamp(moveVelocity.x, -1F * SingletonUnity<SnakeSetting>.Instance.SnakeHorizontalSpeedMax, SingletonUnity<SnakeSetting>.Instance.SnakeHorizontalSpeedMax);
        }

        //计算垂直velocity
        moveVelocity.z = mRigidbody.velocity.z;
        float targetVerticalSpeed = SnakeBody.Snake.ForwardSpeed;
        // Forward speed is multiplied by 1 minus |vx|/threshold, clamped to 0..1; e.g. threshold
        // 10 and vx 4 keep 60%, and |vx| at or above the threshold stops forward motion.
        targetVerticalSpeed *= (1F - Mathf.Clamp01(1F / SingletonUnity<SnakeSetting>.Instance.VerticalToHorizontalTreshold * Mathf.Abs(moveVelocity.x)));
        moveVelocity.z = Mathf.SmoothDamp(moveVelocity.z, targetVerticalSpeed, ref mVerticalSmoothVelocity, SingletonUnity<SnakeSetting>.Instance.SmoothVerticalTime);

        mRigidbody.velocity = moveVelocity;
       
    }

    /// <summary>
    /// Inactive bodies are kinematic and skip FixedUpdate.
    /// </summary>
    public void SetActive(bool value)
    {
        mActive = value;
        if (mActive)
        {
            enabled = true;
            mRigidbody.isKinematic = false;
        }
        else
        {
            enabled = false;
            mRigidbody.isKinematic = true;
        }
    }

    /// <summary>
    /// Every enable starts kinematic, so SetActive(true) is needed before the body moves; feedback
    /// state is reset to the current x.
    /// </summary>
    public void OnEnable()
    {
        mRigidbody.isKinematic = true;
        mVerticalSmoothVelocity = 0f;
        mLastMoveNeedRectification = 0;
        mLastHorizontalTarget = mTransform.position.x;
    }

    /// <summary>
    /// Same reset as OnEnable without touching kinematic state, so a new press starts with no stale
    /// rectification.
    /// </summary>
    public void On_Down()
    {
        mVerticalSmoothVelocity = 0f;
        mLastMoveNeedRectification = 0;
        mLastHorizontalTarget = mTransform.position.x;
    }
}
