/*
 * Challenge goal to survive until a countdown taken from the data's UseTime reaches zero.
 * ChallengeUpdate subtracts frame time and marks the goal complete at zero. The result is a
 * success if the main snake still has a length above zero. ChallengeContinue keeps the remaining
 * time and sets the snake's default length in proportion to it.
 */
using UnityEngine;

internal class ChallengeGoal_SurvivalInYTimes : ChallengeGoal_Base
{
    public float SurvivalTime = 0;

    float mRemainingTime = 0f;
    bool mIsComplete = false;

    public override bool CheckIfChallengeCompleted()
    {
        return mIsComplete;
    }

    public override bool CheckIfChallengeSuccessfull()
    {
        if (Pool<Snake, SnakeManager>.Instance.MainSnake.SnakeLength > 0)
        {
            return true;
        }

        return false;
    }

    public override string GetMissionText()
    {
        return string.Format("Survive {0} ", GetTimeText(SurvivalTime));
    }

    public override string GetProgressionText()
    {
        // Rounds up so the display shows whole seconds not yet fully spent; for example, 4.2
        // seconds left shows as 5.
        return string.Format("{0}", GetTimeText(Mathf.Ceil(mRemainingTime)));
    }

    public override float GetCompleted()
    {
        // For example, 60 seconds with 45 left gives 0.25.
        return (SurvivalTime - mRemainingTime) / SurvivalTime;
    }

    public override void Init(ChallengeData challengeData)
    {
        base.Init(challengeData);
        SurvivalTime = challengeData.UseTime;
    }

    public override void Clone(ChallengeGoal_Base challenge)
    {
        base.Clone(challenge);
        ChallengeGoal_SurvivalInYTimes goal = challenge as ChallengeGoal_SurvivalInYTimes;
        SurvivalTime = goal.SurvivalTime;
    }

    public override void ChallengeStart()
    {
        base.ChallengeStart();
        mRemainingTime = SurvivalTime;
        mIsComplete = false;
    }

    public override void ChallengeEnd()
    {
        base.ChallengeEnd();
    }

    public override void ChallengeContinue()
    {
        base.ChallengeContinue();
        float scale = 0f;
        if (SurvivalTime > 0f)
        {
            scale = mRemainingTime / SurvivalTime;
        }

        int nLength = (int)(SnakeLength * scale);
        // Rounds up to the next multiple of 10, always strictly above: SnakeLength 50 with half
        // the time left gives 25, then 30; an exact 20 also becomes 30, and 0 becomes 10.
        nLength = (nLength / 10 + 1) * 10;
        SingletonUnity<SnakeSetting>.Instance.DefaultLength = nLength;

        mIsComplete = false;
    }

    public override void ChallengeUpdate()
    {
        if (mIsComplete)
        {
            return;
        }

        mRemainingTime -= Time.deltaTime;
        if(mRemainingTime <= 0)
        {
            mIsComplete = true;
        }

        base.ChallengeUpdate();
    }
}
