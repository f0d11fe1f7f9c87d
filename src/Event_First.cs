/// <summary>
/// Events that mark first-time tasks done in endless mode or level play.
/// </summary>
public enum Event_First
{
    First_Play_Endless_Time,// 玩无尽模式时间超过30秒，完成任务
    First_Play_Level_Max,// 玩关卡后获得最远记录，完成任务
}
