/// <summary>
/// Challenge goal won when the main snake's length reaches GoalLength. Length arrives by message:
/// ChallengeStart and ChallengeContinue subscribe OnSnakeLengthChange to OnMainSnakeLengthChange,
/// and ChallengeEnd unsubscribes. This matches ChallengeManager's
/// StopChallenge-then-ContinueChallenge order, so only one subscription is live at a time. The
/// handler keeps the latest length for the win test and progress text, and the longest length seen
/// for the completion fraction.
/// </summary>
public class ChallengeGoal_SnakeLength : ChallengeGoal_Base
{
    public int GoalLength;
    private int mSnakeLength;
    private Snake mMainSnake;
    private int mMostLength;

    public ChallengeGoal_SnakeLength()
    {

    }

    public override bool CheckIfChallengeCompleted()
    {
        if (mSnakeLength >= GoalLength)
        {
            return true;
        }
        return false;
    }

    public override bool CheckIfChallengeSuccessfull()
    {
        if (mSnakeLength >= GoalLength)
        {
            return true;
        }
        return false;
    }

    public override string GetMissionText()
    {
        return string.Format("Form a row of {0} sausages", GoalLength);
    }

    public override string GetProgressionText()
    {
        return string.Format("{0}/{1}", mSnakeLength, GoalLength);
    }

    public override float GetCompleted()
    {
        // Uses the peak rather than the current length, so shrinking does not lower the shown
        // percentage; for example, a peak of 18 against a goal of 30 gives 0.6.
        return (float)mMostLength / (float)GoalLength;
    }

    public override void Init(ChallengeData challengeData)
    {
        base.Init(challengeData);
        GoalLength = challengeData.GoalLength;
    }

    public override void Clone(ChallengeGoal_Base challenge)
    {
        base.Clone(challenge);
        ChallengeGoal_SnakeLength goal = challenge as ChallengeGoal_SnakeLength;
        GoalLength = goal.GoalLength;
    }

    public override void ChallengeStart()
    {
        base.ChallengeStart();
        
        // Only the peak is reset here; the current length changes only when a length message
        // arrives.
        mMostLength = 0;

        Messenger.AddListener<int>(MsgType.OnMainSnakeLengthChange, OnSnakeLengthChange);
    }

    public override void PatchAfterCreateSnake()
    {
        base.PatchAfterCreateSnake();
    }

    public override void ChallengeEnd()
    {
        base.ChallengeEnd();
        Messenger.RemoveListener<int>(MsgType.OnMainSnakeLengthChange, OnSnakeLengthChange);
    }

    public override void ChallengeContinue()
    {
        base.ChallengeContinue();
        Messenger.AddListener<int>(MsgType.OnMainSnakeLengthChange, OnSnakeLengthChange);
    }

    public void OnSnakeLengthChange(int length)
    {
        mSnakeLength = length;
        if (mMostLength < mSnakeLength)
        {
            mMostLength = mSnakeLength;
        }

        NotifyChallengeUpdate();
    }
}
