/// <summary>
/// Values run from Ready 0 to Pause 4, so inserting a member renumbers every later state.
/// </summary>
public enum GameState
{
    /// <summary>
    /// 准备就绪，等待玩家输入
    /// </summary>
    Ready,

    /// <summary>
    /// 已处于开始状态
    /// </summary>
    Start,

    /// <summary>
    /// 游戏中，游戏可以交互
    /// </summary>
    Running,

    /// <summary>
    /// 游戏结束
    /// </summary>
    GameOver,

    /// <summary>
    /// 游戏暂停
    /// </summary>
    Pause,
}
