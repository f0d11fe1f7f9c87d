/// <summary>
/// UI窗口碰撞器状态模式
/// 以控制在打开一个新窗口时，屏蔽ui上的点击事件
/// </summary>
public enum UIWindowColliderMode
{
    /// <summary>
    /// The values are explicit, so reordering the members leaves each one's number unchanged.
    /// </summary>
    None = 0,
    Normal = 1,
    WithBg = 2,
}
