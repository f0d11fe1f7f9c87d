/// <summary>
/// UI窗口种类
/// </summary>
public enum UIWindowType
{
    /// <summary>
    /// 通常类型窗口，可能处于隐藏和显示状态
    /// </summary>
    Normal = 0,
    
    /// <summary>
    /// 固定窗口，永远显示，不可隐藏
    /// </summary>
    Fixed,
    
    /// <summary>
    /// 弹出式窗口
    /// </summary>
    Dialog,
}
