/*
 * Plays a penguin's idle animations. On screen, when the main snake's head comes near, it greets
 * with Wave or Jump (chosen at random). Otherwise it fires Stamp each time a countdown runs out;
 * the countdown is reset to a random 1–4 seconds after every trigger. mHasPlayAnim blocks new
 * triggers until layer 0's current state reports normalizedTime of at least 1. Awake hashes the
 * trigger names once so later calls pass ints, and Start begins the countdown at the 1 second
 * minimum.
 */
using UnityEngine;

public class FoodPenguinRestAnimationController : CheckInScreen
{
    public Animator Animator;
    private float mCurrentInterval;
    private int mStampAnimID;
    private int mWaveAnimID;
    private int mJumpAnimID;
    private bool mHasPlayAnim;

    private float mPlayIntervalMin = 1f;
    private float mPlayIntervalMax = 4f;

    // Use this for initialization
    void Awake()
    {
        mStampAnimID = Animator.StringToHash("Stamp");
        mWaveAnimID = Animator.StringToHash("Wave");
        mJumpAnimID = Animator.StringToHash("Jump");
    }

    protected override void Start()
    {
        base.Start();
        mCurrentInterval = mPlayIntervalMin;
        mHasPlayAnim = false;
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        // A normalizedTime of 1 or more means the current state has finished at least one full
        // pass, so a new trigger may be sent.
        if (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            mHasPlayAnim = false;
        }

        if (mHasPlayAnim) return;

        // The greeting takes priority over the stamp. It returns before the countdown is
        // decremented, so that frame does not count toward the next stamp.
        if (IsInScreen && CheckCloseToSnakeHead())
        {
            //播放打招呼的动作
            PlayWelcomeAnimation();
            mHasPlayAnim = true;
            SetNextPlayInterval();
            return;
        }

        if (mCurrentInterval <= 0)
        {
            //播放盖章的动作      
            Animator.SetTrigger(mStampAnimID);
            mHasPlayAnim = true;
            SetNextPlayInterval();
        }

        // This also runs in the frame a stamp is triggered, so the fresh interval starts one frame
        // shorter.
        mCurrentInterval -= Time.deltaTime;
    }

    private void SetNextPlayInterval()
    {
        // The float overload of Random.Range includes both ends, so the result lies in [1, 4].
        mCurrentInterval = Random.Range(mPlayIntervalMin, mPlayIntervalMax);
    }

    private bool CheckCloseToSnakeHead()
    {
        if (Pool<Snake, SnakeManager>.Instance.HasMainSnake)
        {
            var head = Pool<Snake, SnakeManager>.Instance.MainSnake.Head;
            if (head == null) return false;
            var headPos = head.transform.position;
            var pos = transform.position;

            //距离
            if ((pos.z - headPos.z) <= 6 && Mathf.Abs(pos.x - headPos.x) <= 3.5f)
                return true;
        }

        return false;
    }

    private void PlayWelcomeAnimation()
    {
        // The int overload excludes the maximum, so index is 0 or 1 with equal chance.
        var index = Random.Range(0, 2);
        if (index == 0)
        {
            Animator.SetTrigger(mWaveAnimID);
        }
        else
        {
            Animator.SetTrigger(mJumpAnimID);
        }
    }
}
