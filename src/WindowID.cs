/// <summary>
/// UI窗口界面的唯一标识
/// 通过该标识，可以从窗口管理器去获取对应的UI窗口
/// </summary>
public enum WindowID
{
    /// <summary>
    /// 无效窗口
    /// </summary>
    WindowID_Invaild = 0,
    
    //-------------------- Normal 通常窗口 -------------
    
    /// <summary>
    /// 主菜单窗口
    /// </summary>
    WindowID_MainMenu = 1,

    /// <summary>
    /// 商店窗口
    /// </summary>
    WindowID_Shop = 2,
    
    /// <summary>
    /// 游戏进行窗口
    /// </summary>
    WindowID_Gaming = 3,
    
    /// <summary>
    /// 游戏结束窗口
    /// </summary>
    WindowID_GameOver = 4,
    
    
    //-------------------- Dialog 对话框窗口 -----------
    
    /// <summary>
    /// 设置
    /// </summary>
    Dialog_Settings = 5,
    
    /// <summary>
    /// 暂停
    /// </summary>
    Dialog_Pause = 6,

    /// <summary>
    /// Daily Bonus
    /// </summary>
    Dialog_DailyBonus,

    /// <summary>
    /// 评星
    /// </summary>
    Dialog_Rating,

    /// <summary>
    /// 退出
    /// </summary>
    Dialog_Exit,
}
