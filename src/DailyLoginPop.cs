/*
 * Plain popup that Confirm closes; on exit it clears the UI manager's daily-login flag, so other
 * screens see the page as closed.
 */
using System;

public class DailyLoginPop : BaseView
{
    public override void OnEnter(object parm, Action enterFinish = null)
    {
        base.OnEnter(parm, enterFinish);
    }

    public override void OnExit(object parm, Action exitFinish = null)
    {
        base.OnExit(parm, exitFinish);
        
        SingletonUnity<UIManager>.Instance.IsDailyLoginPageOn = false;
    }

    public void Confirm()
    {
        CloseUI();
    }
}
