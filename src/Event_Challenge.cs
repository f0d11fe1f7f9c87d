/// <summary>
/// Values are implicit, from 0 to 2 in order.
/// </summary>
public enum Event_Challenge
{
    Challenge_Play,// 游戏开始监听
    Challenge_Win,// 胜利监听
    Challenge_FirstWin,// 第一次胜利监听
}
