/*
 * Challenge goal to cover a set distance before a countdown runs out. ChallengeUpdate tracks the
 * farthest distance and subtracts frame time, ending the goal when either the distance is reached
 * or the time hits zero; success depends on distance alone. ChallengeCompleted stores the time
 * left so ChallengeContinue can resume the countdown from it, and it blocks revives once the time
 * is gone. Start and Continue set the shared SnakeSetting to distance-based speed, and End sets it
 * back to score-based.
 */
using System;
using UnityEngine;

/*
 3目标：指定时间内移动固定距离。
 
 */
public class ChallengeGoal_MoveDistanceInYTimes : ChallengeGoal_Base
{
    public float Distance = 0f;//目标距离
    public float CanUseTime = 0f;

    float mRemainingTime = 0f;
    float mCanUseTime = 0f;
    float mMoveDistance = 0f;//贪吃蛇当前移动距离
    bool mIsCompleted = false; //目标是否完成

	private void Awake()
	{
        CanContinue = true;
	}

    public override bool CheckIfChallengeCompleted()
    {
        return mIsCompleted;
    }

    public override bool CheckIfChallengeSuccessfull()
    {
        return mMoveDistance >= Distance;
    }

    public override void ChallengeCompleted(bool success)
    {
        // Remaining time at the moment the goal ended; ChallengeContinue restarts the countdown
        // from this value.
        mCanUseTime = mRemainingTime;

        if (mRemainingTime <= 0f)
        {
            // With no time left a revive cannot help, so ChallengeManager takes its path back to
            // the challenge menu instead.
            CanContinue = false;
        }
    }

    public override string GetProgressionText()
    {
        // For example, 320 of 500 meters gives 320m/500m, followed by a second line with the
        // remaining time.
        return string.Format("{0:F0}m/{1:F0}m\n{2}", mMoveDistance, Distance, GetTimeText(mRemainingTime));
    }

    public override string GetMissionText()
    {
        return string.Format("Move {0} meters in less than {1} seconds", Distance, CanUseTime);
    }

    public override float GetCompleted()
    {
        return mMoveDistance / Distance;
    }

    public override void ChallengeStart()
    {
        base.ChallengeStart();
        mMoveDistance = 0f;
        mRemainingTime = CanUseTime;
        mIsCompleted = false;
        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMode = SnakeVerticalSpeedMode.ComputeByDistance;
    }

    public override void ChallengeEnd()
    {
        base.ChallengeEnd();
        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMode = SnakeVerticalSpeedMode.ComputeByScore;
    }

    public override void ChallengeContinue()
    {
        base.ChallengeContinue();
        mRemainingTime = mCanUseTime;
        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMode = SnakeVerticalSpeedMode.ComputeByDistance;
    }

    public override void ChallengeUpdate()
    {
        if (mIsCompleted)
        {
            return;
        }

        mMoveDistance = Math.Max(mMoveDistance, Pool<Snake, SnakeManager>.Instance.MainSnake.Distance);
        if (mMoveDistance >= Distance)
        {
            mIsCompleted = true;
        }

        // The clock is checked after the distance test, so reaching the distance in the same frame
        // the clock expires still counts as success.
        mRemainingTime -= Time.deltaTime;
        if(mRemainingTime<=0)
        {
            mIsCompleted = true;
        }

        base.ChallengeUpdate();
    }

    public override void Clone(ChallengeGoal_Base challenge)
    {
        base.Clone(challenge);
        ChallengeGoal_MoveDistanceInYTimes goal = challenge as ChallengeGoal_MoveDistanceInYTimes;
        Distance = goal.Distance;
        CanUseTime = goal.CanUseTime;
    }

    public override void Init(ChallengeData challengeData)
    {
        base.Init(challengeData);
        Distance = challengeData.Distance;
        CanUseTime = challengeData.UseTime;
    }
}
