using UnityEngine;

/// <summary>
/// UI窗口显示模式
/// </summary>
public enum UIWindowShowMode
{
    /// <summary>
    /// 模式1：什么都不做
    /// </summary>
    DoNothing = 0,
    
    /// <summary>
    /// 模式2：隐藏其他界面
    /// </summary>
    HideOtherWindow = 1,
    
    /// <summary>
    /// 模式3：销毁其他界面
    /// </summary>
    DestoryOtherWindow = 2,
}
