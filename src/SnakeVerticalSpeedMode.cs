using UnityEngine;

/// <summary>
/// 蛇垂直向下的速度计算模式
/// </summary>
[System.Serializable]
public enum SnakeVerticalSpeedMode
{
    /// <summary>
    /// 模式1：根据当前的积分值计算
    /// </summary>
    ComputeByScore = 0,
    
    /// <summary>
    /// 模式2：根据当前蛇的长度计算
    /// </summary>
    ComputeByLength,
    
    /// <summary>
    /// 模式3：根据当前已行进的距离计算
    /// </summary>
    ComputeByDistance,
}
