/// <summary>
/// 游戏主题
/// </summary>
public enum GameTheme
{
    /// <summary>
    /// 企鹅
    /// </summary>
    Penguin = 0,

    /// <summary>
    /// 香肠
    /// </summary>
    Sausage,
}
