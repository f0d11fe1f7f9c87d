using UnityEngine;

/// <summary>
/// UI显示状态改变回调
/// </summary>
public delegate void StateChangeListener(Doodle.UIWindowBase currentState);
