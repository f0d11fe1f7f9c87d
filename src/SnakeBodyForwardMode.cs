using UnityEngine;

/// <summary>
/// 蛇身体的朝向模式
/// </summary>
[System.Serializable]
public enum SnakeBodyForwardMode
{
    /// <summary>
    /// Mode 1: always faces straight forward.
    /// </summary>
    AlwaysForward = 1,
    
    /// <summary>
    /// 模式2：和前一个具有一样的朝向
    /// </summary>
    LookPre = 0,
    
    /// <summary>
    /// 模式3：与前一个分体的轨迹方向相切
    /// </summary>
    AloneTangent = 2,
}
