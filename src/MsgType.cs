public enum MsgType
{
    /// <summary>
    /// OnScoreChange is pinned to 0, and every later message takes the next value in order.
    /// </summary>
    OnScoreChange = 0,
    OnRevive,

    /// <summary>
    /// 重置游戏
    /// </summary>
    OnResetGame,

    /// <summary>
    /// 游戏结束
    /// </summary>
    OnGameOver,
    OnGameContinue,

    /// <summary>
    /// 加载游戏
    /// </summary>
    OnLoadGame,

    /// <summary>
    /// The challenge messages are numbered implicitly, so adding a member above them shifts their
    /// values.
    /// </summary>
    OnChallengeStart,
    OnChallengeEnd,
    OnChallengeOver,

    OnGoalInfoUpdate,

    OnLevelOver,
    OnLevelProgressUpdate,

    OnPassLevel,
    OnPassLevelAnimFinish,
    OnPassLevelAnimFinishReback,

    OnMainSnakeLengthChange,
    OnMainSnakeEatFood,
    OnMainSnakeDeath,
    OnMainSnakeChange,

    OnMainSnakeDeathFeatureReback,

    /// <summary>
    /// 砖块被撞碎
    /// </summary>
    OnBlockBreak,

    /// <summary>
    /// 砖块撞到了其他砖块
    /// </summary>
    OnBlockCollided,

    OnGainPoint,
    OnConsumePoint,

    /// <summary>
    /// 游戏积分变更通知
    /// </summary>
    OnGamePointChange,

    /// <summary>
    /// 当手指在屏幕上按下时
    /// </summary>
    OnFingerDown,

    /// <summary>
    /// 剪刀砖块准备钳切
    /// </summary>
    OnScissorBlockReadyClip,
    /// <summary>
    /// 剪刀砖块钳切
    /// </summary>
    OnScissorBlockClip,
    OnHammerBlockSmash,

    /// <summary>
    /// These last two members take the highest values, so adding members here leaves earlier
    /// numbers unchanged.
    /// </summary>
    CloseGameMenuUI,
    OnAdsVideoSkip,
}
