/*
 * Challenge goals share one base class that loads settings from ChallengeData (Init) or from
 * another goal (Clone). On ChallengeStart and ChallengeContinue it pushes them into the global
 * AwardBlockManager, SpawnSetting and SnakeSetting singletons, and on ChallengeEnd it writes back
 * fixed defaults plus the captured speed and length. Each subclass tracks progress either from
 * Messenger events or from per-frame ChallengeUpdate calls, and exposes mission text, progress
 * text, a completion fraction and completed/successful checks. Progress changes reach listeners
 * through OnGoalProgress via NotifyChallengeUpdate. The calls are meant to come in the order Init
 * or Clone, then ChallengeStart, optionally ChallengeContinue, then ChallengeEnd.
 */
using UnityEngine;
using System;

public class ChallengeGoal_Base: MonoBehaviour
{
    public int ID = default;
    public bool HasAwardBlock = default;
    public bool HasWarmUpSection = default;
    public bool SnakeInvincible = default;
    public bool SetHole = default;
    public bool NoFood = default;
    public bool IsSuperSpeed = default;
    public bool ChangeSnakeLength = default;
    public int SuperSpeedLevel = 1;
    /// <summary>
    /// Speed multipliers in cells per unit time for super-speed levels 1 to 5 (array index 0 to 4).
    /// </summary>
    private static readonly float[] mSuperSpeed = new float[] { 3.8f, 4.7f, 5.2f, 5.7f, 6.1f, };
    /// <summary>
    /// Half-width of the speed band around the chosen super speed.
    /// </summary>
    private static readonly float mSuperSpeedRange = 0.1f;
    float mOldSpeedMin = default;
    float mOldSpeedMax = default;
    public int SnakeLength = 4;
    public string ChallengeName = string.Empty;
    public string ChallengeInfo = string.Empty;
    /// <summary>
    /// DeathIsSuccess and NotSlowWhenFailure are set here only by subclasses' Awake; Init and Clone
    /// copy neither of them, nor CanContinue.
    /// </summary>
    public bool DeathIsSuccess = default;
    public bool NotSlowWhenFailure = default;

    public bool CanContinue = true;

    public delegate void OnGoalProgressHandler();

    public event OnGoalProgressHandler OnGoalProgress;

    /// <summary>
    /// Defaults: never completed and always successful, until a subclass overrides them.
    /// </summary>
    public virtual bool CheckIfChallengeCompleted()
    {
        return false;
    }

    public virtual bool CheckIfChallengeSuccessfull()
    {
        return true;
    }

    public virtual string GetProgressionText()
    {
        return string.Empty;
    }

    public virtual string GetMissionText()
    {
        return string.Empty;
    }

    public virtual float GetCompleted()
    {
        return default;
    }

    /// <summary>
    /// ChallengeInfo is filled from the data's MissionText field.
    /// </summary>
    public virtual void Init(ChallengeData challengeData)
    {
        ID = challengeData.ID;
        HasAwardBlock = challengeData.HasAwardBlock;
        HasWarmUpSection = challengeData.HasWarmUpSection;
        SnakeInvincible = challengeData.SnakeInvincible;
        IsSuperSpeed = challengeData.IsSuperSpeed;
        ChangeSnakeLength = challengeData.ChangeSnakeLength;
        SuperSpeedLevel = challengeData.SuperSpeedLevel;
        SnakeLength = challengeData.SnakeLength;
        ChallengeName = challengeData.ChallengeName;
        ChallengeInfo = challengeData.MissionText;
        SetHole = challengeData.SetHole;
        NoFood = challengeData.NoFood;
    }

    /// <summary>
    /// Subclass overrides cast the argument to their own type with as, so it must be the same
    /// subclass or their field copy hits a null reference.
    /// </summary>
    public virtual void Clone(ChallengeGoal_Base challenge)
    {
        ID = challenge.ID;
        HasAwardBlock = challenge.HasAwardBlock;
        HasWarmUpSection = challenge.HasWarmUpSection;
        SnakeInvincible = challenge.SnakeInvincible;
        IsSuperSpeed = challenge.IsSuperSpeed;
        ChangeSnakeLength = challenge.ChangeSnakeLength;
        SuperSpeedLevel = challenge.SuperSpeedLevel;
        SnakeLength = challenge.SnakeLength;
        ChallengeName = challenge.ChallengeName;
        ChallengeInfo = challenge.ChallengeInfo;
        SetHole = challenge.SetHole;
        NoFood = challenge.NoFood;
    }

    public virtual void ChallengeStart()
    {
        ChangeSetting();
    }

    /// <summary>
    /// Most settings are reset to fixed values rather than their values before the challenge; only
    /// speed and default length go back to captured values.
    /// </summary>
    public virtual void ChallengeEnd()
    {
        SingletonUnity<AwardBlockManager>.Instance.HasAwardBlock = true;
        SingletonUnity<SpawnSetting>.Instance.HasWarmUpSection = true;
        SingletonUnity<SpawnSetting>.Instance.SetHole = false;
        SingletonUnity<SpawnSetting>.Instance.NoFood = false;
        SingletonUnity<SnakeSetting>.Instance.AlwaysInvincible = false;
        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMin = mOldSpeedMin;
        SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMax = mOldSpeedMax;
        // Length is restored only when the flag is set, matching ChangeSetting, which captures it
        // only then.
        if(ChangeSnakeLength)
        {
            SingletonUnity<SnakeSetting>.Instance.DefaultLength = mOldSnakeLength;
        }
    }

    public virtual void ChallengeContinue()
    {
        ChangeSetting();
    }

    public virtual void PatchAfterCreateSnake()
    {

    }

    private void ChangeSetting()
    {
        SingletonUnity<AwardBlockManager>.Instance.HasAwardBlock = HasAwardBlock;
        SingletonUnity<SpawnSetting>.Instance.HasWarmUpSection = HasWarmUpSection;
        SingletonUnity<SpawnSetting>.Instance.SetHole = SetHole;
        SingletonUnity<SpawnSetting>.Instance.NoFood = NoFood;
        SingletonUnity<SnakeSetting>.Instance.AlwaysInvincible = SnakeInvincible;
        // Current speeds are captured before any override so ChallengeEnd can put them back.
        mOldSpeedMin = SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMin;
        mOldSpeedMax = SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMax;
        if (IsSuperSpeed)
        {
            // Example: level 3 gives index 2 and multiplier 5.2; with a cell length of 0.5 the
            // speed is 2.6, so min 2.5 and max 2.7. Level 0 clamps to index 0 (3.8), and level 9
            // clamps to index 4 (6.1).
            var superSpeedIndex = Mathf.Clamp(SuperSpeedLevel, 1, mSuperSpeed.Length) - 1;
            var cellSize = SingletonUnity<SpawnSetting>.Instance.Cell.length;
            var speed = mSuperSpeed[superSpeedIndex] * cellSize;
            SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMin = speed - mSuperSpeedRange;
            SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMax = speed + mSuperSpeedRange;
        }
        if(ChangeSnakeLength)
        {
            mOldSnakeLength = SingletonUnity<SnakeSetting>.Instance.DefaultLength;
            SingletonUnity<SnakeSetting>.Instance.DefaultLength = SnakeLength;
        }
    }

    public virtual void ChallengeCompleted(bool success)
    {
        // nothing need to do
    }

    public virtual void ChallengeUpdate()
    {
        NotifyChallengeUpdate();
    }
    protected void NotifyChallengeUpdate()
    {
        // The event has no subscribers until someone adds one, so it is null-checked before the
        // call.
        if (OnGoalProgress != null)
        {
            OnGoalProgress();
        }
    }

    protected int mOldSnakeLength = default;

    /// <summary>
    /// Rounds up to whole seconds: 61.2 s becomes 62 s and shows as "01:02". Only TimeSpan minutes
    /// and seconds are printed, so hours are not shown.
    /// </summary>
    protected string GetTimeText(float time)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(Mathf.Ceil(time));

        return string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
    }
}

public class ChallengeGoal_BestScore : ChallengeGoal_Base
{
    public override string GetProgressionText()
    {
        var score = SingletonUnity<GameController>.Instance.Score;
        // Shows nothing until the score is above zero.
        return score > 0 ? score.ToString() : string.Empty;
    }

    public override string GetMissionText()
    {
        return "Gain Score";
    }

    public override void ChallengeStart()
    {
        base.ChallengeStart();
        Messenger.AddListener<int>(MsgType.OnScoreChange, OnScoreChange);
    }

    public override void ChallengeEnd()
    {
        base.ChallengeEnd();
        Messenger.RemoveListener<int>(MsgType.OnScoreChange, OnScoreChange);
    }

    public override void ChallengeContinue()
    {
        base.ChallengeContinue();
        Messenger.AddListener<int>(MsgType.OnScoreChange, OnScoreChange);
    }

    void OnScoreChange(int score)
    {
        NotifyChallengeUpdate();
    }

    public override void Clone(ChallengeGoal_Base challenge)
    {
        base.Clone(challenge);
    }

    public override void Init(ChallengeData challengeData)
    {
        base.Init(challengeData);
    }
}

public class ChallengeGoal_BreakBlock : ChallengeGoal_Base
{
    /// <summary>
    /// A broken block counts only if its CurrentMaxValue is at least BlockValue.
    /// </summary>
    public int BlockValue = 20;
    public int BlockCount = 3;
    private int mBlockRemaining = default;
    bool mIsCompleted = false;
    public override string GetProgressionText()
    {
        // Example: BlockCount 3 with one block remaining gives "2/3".
        return string.Format("{0}/{1}", BlockCount - mBlockRemaining, BlockCount);
    }

    public override string GetMissionText()
    {
        return string.Format("Break {0} Machines", BlockCount);
    }

    public override float GetCompleted()
    {
        return (BlockCount - mBlockRemaining) / (float)BlockCount;
    }

    public override bool CheckIfChallengeCompleted()
    {
        return mIsCompleted;
    }

    public override bool CheckIfChallengeSuccessfull()
    {
        return mIsCompleted;
    }
    
    void OnBlockBreak(Block block)
    {
        if (block.CurrentMaxValue >= BlockValue)
        {
            mBlockRemaining--;
            if (mBlockRemaining <= 0)
            {
                mIsCompleted = true;
            }
        }
        // Listeners are notified on every break, including blocks below the threshold.
        NotifyChallengeUpdate();
    }

    public override void ChallengeStart()
    {
        base.ChallengeStart();
        // The counter is reset only on start, so breaks already made carry over through
        // ChallengeContinue.
        mBlockRemaining = BlockCount;
        mIsCompleted = false;
        Messenger.AddListener<Block>(MsgType.OnBlockBreak, OnBlockBreak);
    }

    public override void ChallengeEnd()
    {
        base.ChallengeEnd();
        Messenger.RemoveListener<Block>(MsgType.OnBlockBreak, OnBlockBreak);
    }

    public override void ChallengeContinue()
    {
        base.ChallengeContinue();
        Messenger.AddListener<Block>(MsgType.OnBlockBreak, OnBlockBreak);
    }

    public override void Clone(ChallengeGoal_Base challenge)
    {
        base.Clone(challenge);
        var breakBlockChallenge = challenge as ChallengeGoal_BreakBlock;
        BlockValue = breakBlockChallenge.BlockValue;
        BlockCount = breakBlockChallenge.BlockCount;
    }

    public override void Init(ChallengeData challengeData)
    {
        base.Init(challengeData);
        BlockValue = challengeData.BlockValue;
        BlockCount = challengeData.BlockCount;
    }
}

public class ChallengeGoal_DieInYTimes : ChallengeGoal_Base
{
    public float CanUseTime;
    private float mRemainingTime;
    bool mIsCompleted = false;
    bool mIsTimeRunOut = false;

    void Awake()
    {
        // Marks this goal as one where the snake dying counts as success.
        DeathIsSuccess = true;
    }

    public override bool CheckIfChallengeCompleted()
    {
        return mIsCompleted;
    }

    public override bool CheckIfChallengeSuccessfull()
    {
        // Success needs time left and the main snake's length at zero or below.
        return !mIsTimeRunOut && !(Pool<Snake, SnakeManager>.Instance.MainSnake.SnakeLength > 0);
    }

    public override string GetProgressionText()
    {
        return GetTimeText(mRemainingTime);
    }

    public override string GetMissionText()
    {
        // Example: CanUseTime 90 gives "Death in 01:30".
        return string.Format("Death in {0}", GetTimeText(CanUseTime));
    }

    public override void ChallengeStart()
    {
        base.ChallengeStart();
        mIsCompleted = false;
        mIsTimeRunOut = false;
        mRemainingTime = CanUseTime;
    }

    public override void ChallengeEnd()
    {
        base.ChallengeEnd();
    }

    public override void ChallengeContinue()
    {
        base.ChallengeContinue();
        // Continue gives back the full time and at once runs one update tick, which subtracts that
        // frame's deltaTime and notifies listeners.
        mRemainingTime = CanUseTime;
        mIsCompleted = false;
        mIsTimeRunOut = false;
        ChallengeUpdate();
    }

    public override void ChallengeUpdate()
    {
        // Once completed, the timer freezes and no further progress is sent.
        if (mIsCompleted) return;
        mRemainingTime -= Time.deltaTime;
        if (mRemainingTime <= 0)
        {
            // This is the only place here that marks the goal complete, and because time has run
            // out CheckIfChallengeSuccessfull then returns false.
            mIsCompleted = true;
            mIsTimeRunOut = true;
        }
        base.ChallengeUpdate();
    }

    public override void Clone(ChallengeGoal_Base challenge)
    {
        base.Clone(challenge);
        var dieChallenge = challenge as ChallengeGoal_DieInYTimes;
        CanUseTime = dieChallenge.CanUseTime;
    }

    public override void Init(ChallengeData challengeData)
    {
        base.Init(challengeData);
        CanUseTime = challengeData.UseTime;
    }
}

public class ChallengeGoal_Convene : ChallengeGoal_Base
{
    public int NeedConvene;
    /// <summary>
    /// Running food total, capped at NeedConvene by EatFood.
    /// </summary>
    public int ConveneSausage = 0;
    Snake mMainSnake;

    public override bool CheckIfChallengeCompleted()
    {
        if (ConveneSausage >= NeedConvene)
        {
            return true;
        }
        return false;
    }

    public override bool CheckIfChallengeSuccessfull()
    {
        if(ConveneSausage >= NeedConvene)
        {
            return true;
        }
        return false;
    }

    public override string GetProgressionText()
    {
        return string.Format("{0}/{1}", ConveneSausage, NeedConvene);
    }

    public override string GetMissionText()
    {
        return string.Format("Convene {0} sausages", NeedConvene);
    }

    public override float GetCompleted()
    {
        return ((float)ConveneSausage / NeedConvene);
    }

    public override void ChallengeStart()
    {
        base.ChallengeStart();
        Messenger.AddListener<int>(MsgType.OnMainSnakeEatFood, EatFood);
        // Only ChallengeStart clears the total; ChallengeContinue keeps it.
        ConveneSausage = 0;
    }

    public override void PatchAfterCreateSnake()
    {
        base.PatchAfterCreateSnake();
    }

    public override void ChallengeEnd()
    {
        base.ChallengeEnd();
        Messenger.RemoveListener<int>(MsgType.OnMainSnakeEatFood, EatFood);
    }

    public override void ChallengeContinue()
    {
        base.ChallengeContinue();
        Messenger.AddListener<int>(MsgType.OnMainSnakeEatFood, EatFood);
    }

    public override void Clone(ChallengeGoal_Base challenge)
    {
        base.Clone(challenge);
        var conveneChallenge = challenge as ChallengeGoal_Convene;
        NeedConvene = conveneChallenge.NeedConvene;
    }

    public override void Init(ChallengeData challengeData)
    {
        base.Init(challengeData);
        // The target is read from the data's GainScore field.
        NeedConvene = challengeData.GainScore;
    }

    public void EatFood(int food)
    {
        // Example: NeedConvene 10, total 8, eating 3 makes 11, which is capped to 10.
        ConveneSausage += food;
        if(ConveneSausage > NeedConvene)
        {
            ConveneSausage = NeedConvene;
        }
        NotifyChallengeUpdate();
    }
}

public class ChallengeGoal_FormARow : ChallengeGoal_Base
{
    public int GoalLength;
    int mSnakeLength;
    Snake mMainSnake;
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
        return ((float)mSnakeLength / GoalLength);
    }

    public override void Init(ChallengeData challengeData)
    {
        base.Init(challengeData);
        GoalLength = challengeData.GoalLength;
    }

    public override void Clone(ChallengeGoal_Base challenge)
    {
        base.Clone(challenge);
        var formARowChallenge = challenge as ChallengeGoal_FormARow;
        GoalLength = formARowChallenge.GoalLength;
    }

    public override void ChallengeStart()
    {
        base.ChallengeStart();
        // Reverse mode is on for this goal only. The base ChallengeEnd leaves IsReverse alone, so
        // this class's ChallengeEnd clears it.
        SingletonUnity<SnakeSetting>.Instance.IsReverse = true;
        Messenger.AddListener<int>(MsgType.OnMainSnakeLengthChange, OnSnakeLengthChange);
    }

    public override void PatchAfterCreateSnake()
    {
        base.PatchAfterCreateSnake();
    }

    public override void ChallengeEnd()
    {
        base.ChallengeEnd();
        SingletonUnity<SnakeSetting>.Instance.IsReverse = false;
        Messenger.RemoveListener<int>(MsgType.OnMainSnakeLengthChange, OnSnakeLengthChange);
    }

    public override void ChallengeContinue()
    {
        base.ChallengeContinue();
        SingletonUnity<SnakeSetting>.Instance.IsReverse = true;
        Messenger.AddListener<int>(MsgType.OnMainSnakeLengthChange, OnSnakeLengthChange);
    }

    public void OnSnakeLengthChange(int length)
    {
        // Tracks the current length, not the best so far. With goal 8, a length of 10 records 8,
        // and a later length of 5 records 5, so completion can be lost again.
        mSnakeLength = length;
        if (mSnakeLength > GoalLength)
        {
            mSnakeLength = GoalLength;
        }
        NotifyChallengeUpdate();
    }
}

public class ChallengeGoal_GainScore : ChallengeGoal_Base
{
    public int GainScore;
    
    public override bool CheckIfChallengeCompleted()
    {
        if (SingletonUnity<GameController>.Instance.Score >= GainScore)
        {
            return true;
        }
        return false;
    }

     public override bool CheckIfChallengeSuccessfull()
    {
        if (SingletonUnity<GameController>.Instance.Score >= GainScore)
        {
            return true;
        }
        return false;
    }

    public override string GetProgressionText()
    {
        var score = SingletonUnity<GameController>.Instance.Score;
        return string.Format("{0}/{1}", score, GainScore);
    }

    public override string GetMissionText()
    {
        return string.Format("Score {0} points", GainScore);
    }

    public override float GetCompleted()
    {
        // The score is not capped, so the fraction can exceed 1; GainScore 200 with score 250
        // gives 1.25.
        return SingletonUnity<GameController>.Instance.Score / (float)GainScore;
    }

    public override void ChallengeStart()
    {
        base.ChallengeStart();
        Messenger.AddListener<int>(MsgType.OnScoreChange, OnScoreChange);
    }

    public override void ChallengeEnd()
    {
        base.ChallengeEnd();
        Messenger.RemoveListener<int>(MsgType.OnScoreChange, OnScoreChange);
    }

    public override void ChallengeContinue()
    {
        base.ChallengeContinue();
        Messenger.AddListener<int>(MsgType.OnScoreChange, OnScoreChange);
    }

    void OnScoreChange(int score)
    {
        NotifyChallengeUpdate();
    }

    public override void Clone(ChallengeGoal_Base challenge)
    {
        base.Clone(challenge);
        var scoreChallenge = challenge as ChallengeGoal_GainScore;
        GainScore = scoreChallenge.GainScore;
    }

    public override void Init(ChallengeData challengeData)
    {
        base.Init(challengeData);
        GainScore = challengeData.GainScore;
    }
}

class ChallengeGoal_GainScoreInYTimesWithInvincible : ChallengeGoal_Base
{
    public int GainScore;
    public float CanUseTime;
    bool mTimeRunOut = false;
    private float mRemainingTime;
    private int mGainScore;

    void Awake()
    {
        // Marks this goal so that failure should not slow the game.
        NotSlowWhenFailure = true;
    }

    public override bool CheckIfChallengeCompleted()
    {
        // Complete on either timeout or reaching the score. Success also needs no timeout and a
        // live main snake.
        if (mTimeRunOut || mGainScore >= GainScore)
        {
            return true;
        }
        return false;
    }

    public override bool CheckIfChallengeSuccessfull()
    {
        if (!mTimeRunOut && Pool<Snake, SnakeManager>.Instance.HasMainSnake && !Pool<Snake, SnakeManager>.Instance.MainSnake.IsDeath && mGainScore >= GainScore)
        {
            return true;
        }
        return false;
    }

    public override string GetMissionText()
    {
        return string.Format("Get {0} points in less than {1} seconds", GainScore, CanUseTime);
    }

    public override string GetProgressionText()
    {
        // Example: GainScore 50, score 62, 12.4 s left gives "50/50" and "00:13" on the next line.
        return string.Format("{0}/{1}\n{2}", mGainScore > GainScore ? GainScore : mGainScore, GainScore, GetTimeText(mRemainingTime));
    }

    public override void ChallengeStart()
    {
        base.ChallengeStart();
        mTimeRunOut = false;
        mRemainingTime = CanUseTime;
        mGainScore = 0;
        Messenger.AddListener<int>(MsgType.OnScoreChange, OnScoreChange);
    }

    public override void PatchAfterCreateSnake()
    {
        base.PatchAfterCreateSnake();
    }

    public override void ChallengeEnd()
    {
        Messenger.RemoveListener<int>(MsgType.OnScoreChange, OnScoreChange);
        base.ChallengeEnd();
    }

    public override void ChallengeContinue()
    {
        base.ChallengeContinue();
        Messenger.AddListener<int>(MsgType.OnScoreChange, OnScoreChange);
        // The timer restarts in full on continue, but the recorded score stays.
        mTimeRunOut = false;
        mRemainingTime = CanUseTime;
    }

    public override void ChallengeUpdate()
    {
        if(mTimeRunOut) return;
        mRemainingTime -= Time.deltaTime;
        if (mRemainingTime <= 0f)
        {
            mTimeRunOut = true;
        }
        base.ChallengeUpdate();
    }

     public void OnScoreChange(int score)
     {
        // Takes the reported score value as is rather than adding to it.
        mGainScore = score;
        NotifyChallengeUpdate();
      }

     public override void Clone(ChallengeGoal_Base challenge)
    {
        base.Clone(challenge);
        var scoreChallenge = challenge as ChallengeGoal_GainScoreInYTimesWithInvincible;
        CanUseTime = scoreChallenge.CanUseTime;
        GainScore = scoreChallenge.GainScore;
    }
    
     public override void Init(ChallengeData challengeData)
     {
        base.Init(challengeData);
        CanUseTime = challengeData.UseTime;
        GainScore = challengeData.GainScore;
     }
}
