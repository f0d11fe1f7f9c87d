using UnityEngine;

/// <summary>
/// 蛇身体的朝向模式
/// </summary>
[System.Serializable]
public enum SnakeBodyForwardMode
{
    /// <summary>
    /// 模式1：无
    /// </summary>
    None = 0,
    
    /// <summary>
    /// 模式2：和前一个具有一样的朝向
    /// </summary>
    LookPre,
    
    /// <summary>
    /// 模式3：与前一个分体的轨迹方向相切
    /// </summary>
    AloneTangent,
}
