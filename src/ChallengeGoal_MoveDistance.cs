/*
 * Challenge goal met once the main snake has travelled a set distance. ChallengeStart and
 * ChallengeContinue switch the shared SnakeSetting to distance-based vertical speed with a 6.1
 * maximum. ChallengeUpdate records the farthest distance seen each frame. ChallengeEnd restores
 * the saved speed limits and returns to score-based speed. Completion and success use the same
 * test, so reaching the distance is a win.
 */
using System;
using UnityEngine;

public class ChallengeGoal_MoveDistance : ChallengeGoal_Base
{
    public float Distance = 0f;//目标距离
    public float CanUseTime = 0f;
    private float mMoveDistance = 0f;//贪吃蛇当前移动距离
    private bool mIsCompleted = false; //目标是否完成
    private float oldMinSpeed;
    private float oldMaxSpeed;
	private void Awake()
	{
        // Lets ChallengeManager offer a revive after this goal fails.
        CanContinue = true;
	}

    public override bool CheckIfChallengeCompleted()
    {
        return mMoveDistance >= Distance;
    }

    public override bool CheckIfChallengeSuccessfull()
    {
        return mMoveDistance >= Distance;
    }

    public override string GetProgressionText()
    {
        return string.Format("{0:F0}m/{1:F0}m", mMoveDistance, Distance);
    }

    public override string GetMissionText()
    {
        return string.Format("Move {0} meters", Distance);
    }

    public override float GetCompleted()
    {
        // Fraction shown on the game-over progress bar; for example, 150 of 500 meters gives 0.3,
        // and a Distance of 0 makes the float division give infinity or NaN.
        return mMoveDistance / Distance;
    }

    public override void ChallengeStart()
    {
        base.ChallengeStart();
        mMoveDistance = 0f;
        mIsCompleted = false;

        // Saved so ChallengeEnd can put back the speed limits that were in effect before this goal
        // changed them.
        oldMinSpeed = SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMin;
        oldMaxSpeed = SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMax;

        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMax = 6.1f;
        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMode = SnakeVerticalSpeedMode.ComputeByDistance;

    }

    public override void ChallengeEnd()
    {
        base.ChallengeEnd();
        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMin = oldMinSpeed;
        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMax = oldMaxSpeed;
        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMode = SnakeVerticalSpeedMode.ComputeByScore;

    }

    public override void ChallengeContinue()
    {
        base.ChallengeContinue();
        // In ChallengeManager this follows StopChallenge, which has already run ChallengeEnd, so
        // the limits captured here are the restored ones.
        oldMinSpeed = SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMin;
        oldMaxSpeed = SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMax;

        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMax = 6.1f;
        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMode = SnakeVerticalSpeedMode.ComputeByDistance;
    }

    public override void ChallengeUpdate()
    {
        if (mIsCompleted)
        {
            return;
        }

        // Max keeps progress from dropping if the snake's own Distance value falls, so the best
        // distance reached is what counts.
        mMoveDistance = Math.Max(mMoveDistance, Pool<Snake, SnakeManager>.Instance.MainSnake.Distance);
        if (mMoveDistance >= Distance)
        {
            mIsCompleted = true;
        }

        base.ChallengeUpdate();
    }

    public override void Clone(ChallengeGoal_Base challenge)
    {
        base.Clone(challenge);
        ChallengeGoal_MoveDistance goal = challenge as ChallengeGoal_MoveDistance;
        Distance = goal.Distance;
    }

    public override void Init(ChallengeData challengeData)
    {
        base.Init(challengeData);
        Distance = challengeData.Distance;
    }
}
