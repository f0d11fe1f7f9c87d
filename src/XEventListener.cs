/// <summary>
/// 事件包，每个xEventManager都可以管理多个xEvent
/// 每个xEvent代表和绑定了一个自定义按钮
/// 每个xEvent至少包含一个监听者，监听者指向了某一个UI界面（如菜单界面）
/// 当触发xEvent时，会通知xEvent的某一个监听者
/// </summary>
public delegate void XEventListener(string name,int id);
