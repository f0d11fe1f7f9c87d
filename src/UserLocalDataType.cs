using UnityEngine;

/// <summary>
/// Values run from UnDeath 0 to ChellengeLevel 5, so reordering or inserting members changes the
/// number of each later entry.
/// </summary>
public enum UserLocalDataType
{
    /// <summary>
    /// 是否死亡过，用来判断是否要显示主菜单界面
    /// </summary>
    UnDeath = 0,
    
    /// <summary>
    /// 当前玩家的最高积分
    /// </summary>
    BestScore,
    
    /// <summary>
    /// 是否开启背景音乐
    /// </summary>
    MusicOn,
    
    /// <summary>
    /// 是否开启震动
    /// </summary>
    ShakeOn,
    
    /// <summary>
    /// 是否开始音效
    /// </summary>
    SoundOn,

    /// <summary>
    /// 当前玩家至最高的挑战模式等级
    /// </summary>
    ChellengeLevel
}
