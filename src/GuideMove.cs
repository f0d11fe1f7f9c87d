/*
 * Shows a movement guide popup that confirms on a press or after three seconds, calling OnConfirm
 * before CloseUI. OnExit strips all OnConfirm handlers so callbacks from one showing do not carry
 * into the next.
 */
using System;
using System.Collections;
using UnityEngine;

public class GuideMove : BaseView
{
    public Action OnConfirm;

	public GameObject ConfirmGO;

	public override void OnEnter(object parm, Action enterFinish = null)
	{
		base.OnEnter(parm,enterFinish);


        UIEventListener.Get(ConfirmGO).onPress += ConfirmButtonPress;

        StartCoroutine(AutoConfirm());

		Debug.Log("guide move enter");
	}

	public override void OnExit(object parm, Action exitFinish = null)
	{
		base.OnExit(parm,exitFinish);

        ClearEvent();
    }

    private IEnumerator AutoConfirm()
    {
        yield return new WaitForSeconds(3f);
        Confirm();
    }

    private void ConfirmButtonPress(GameObject go, bool isPressed)
    {
        if (isPressed)
            Confirm();
    }

    private void Confirm()
    {
        if (OnConfirm != null)
            OnConfirm();
        CloseUI();
    }

    private void ClearEvent()
    {
        if (OnConfirm == null)
            return;
        // Removes each delegate of the invocation list in turn, leaving OnConfirm null.
        Delegate[] all = OnConfirm.GetInvocationList();
        for (int i = 0; i < all.Length; i++)
            OnConfirm -= all[i] as Action;
    }
}
