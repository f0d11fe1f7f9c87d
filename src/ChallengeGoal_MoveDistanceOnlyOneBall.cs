/*
 * Challenge goal met once the main snake has travelled a set distance, counted as a success only
 * if the main snake still exists and is not dead. ChallengeUpdate keeps the farthest distance
 * reached and marks the goal complete when it reaches the target. ChallengeEnd returns the shared
 * SnakeSetting to score-based vertical speed.
 */
using UnityEngine;

internal class ChallengeGoal_MoveDistanceOnlyOneBall : ChallengeGoal_Base
{
    public float Distance = 0;

    private float mMoveDistance = 0f;
    private bool mIsComplete = false;
    private float mOldHeight = 0;

    public override bool CheckIfChallengeCompleted()
    {
        return mIsComplete;
    }

    public override bool CheckIfChallengeSuccessfull()
    {
        // Distance alone is not enough: if the main snake is missing or flagged dead when the goal
        // ends, the result is failure.
        return Pool<Snake, SnakeManager>.Instance.HasMainSnake
            && !Pool<Snake, SnakeManager>.Instance.MainSnake.IsDeath
            && mMoveDistance >= Distance;
    }

    public override string GetMissionText()
    {
        return string.Format("Move {0} meters", Distance);
    }

    public override string GetProgressionText()
    {
        return string.Format("{0:F0}m/{1:F0}m", mMoveDistance, Distance);
    }

    public override float GetCompleted()
    {
        return mMoveDistance / Distance;
    }

    public override void Init(ChallengeData challengeData)
    {
        base.Init(challengeData);
        Distance = challengeData.Distance;
    }

    public override void Clone(ChallengeGoal_Base challenge)
    {
        base.Clone(challenge);
        ChallengeGoal_MoveDistanceOnlyOneBall goal = challenge as ChallengeGoal_MoveDistanceOnlyOneBall;
        Distance = goal.Distance;
    }

    public override void ChallengeStart()
    {
        base.ChallengeStart();
        mMoveDistance = 0f;
        mIsComplete = false;
    }

    public override void ChallengeEnd()
    {
        base.ChallengeEnd();
        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMode = SnakeVerticalSpeedMode.ComputeByScore;
    }

    public override void ChallengeContinue()
    {
        base.ChallengeContinue();
    }

    public override void ChallengeUpdate()
    {
        if (mIsComplete)
        {
            return;
        }

        // Max keeps the best distance so far, so progress never goes down.
        mMoveDistance = Mathf.Max(mMoveDistance, Pool<Snake, SnakeManager>.Instance.MainSnake.Distance);
        if (mMoveDistance >= Distance)
        {
            mIsComplete = true;
        }

        base.ChallengeUpdate();
    }
}
