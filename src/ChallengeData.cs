/// <summary>
/// One row of the challenge table; Init in each goal reads the fields it needs.
/// </summary>
public class ChallengeData
{
    public int ID;
    public string ChallengeName;
    public string MissionText;
    public ChallengeType ChallengeType;
    public bool HasAwardBlock;      //是否有奖励砖块
    public bool HasWarmUpSection; //是否有Warmup区间
    public bool SnakeInvincible; //贪吃蛇撞死时是否无敌状态
    public bool IsSuperSpeed;  //贪吃蛇是否是超级速度
    public bool ChangeSnakeLength;  //是否需要改变蛇的长度
    public bool SetHole;        //是否设置一个洞
    public bool NoFood;         //屏幕无food

    /// <summary>
    /// Read only with IsSuperSpeed; must be greater than 1.
    /// </summary>
    public int SuperSpeedLevel; //超级速度等级，只有超级速度时有效，值必须大于1
    public int SnakeLength; //贪吃蛇长度
    public int BlockValue; //砖块Value
    public int BlockCount; //OnlyOneValue模式中同时存在的OnlyOneValue砖块

    public float UseTime;   //使用的时间
    public int GainScore; //获得的分数
    public float Distance; //距离
    public int GoalLength;//目标蛇长度
    /// <summary>
    /// Not read by the survival goal here; it takes its duration from UseTime.
    /// </summary>
    public float SurvivalTime;//生存时间
}
