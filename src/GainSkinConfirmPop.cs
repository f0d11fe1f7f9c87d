/*
 * Popup for a newly gained skin. ShowSkin opens that skin's render camera and shows its title and
 * texture, and OnDisable closes the camera and stops the coroutine. OnConfirm subscribers run when
 * the popup closes by a tap (allowed only after BannedTime), by Back, or by the three-second
 * auto-close started in OnEnter. OnExit then removes every subscriber, so a reused popup does not
 * call old handlers.
 */
using System;
using System.Collections;
using UnityEngine;

public class GainSkinConfirmPop : BaseView
{
    public Action OnConfirm;
    public UILabel GainSkinLabel;
    public Transform tweenTS;
    public UITexture SkinTexture;
    private int mCurrentShowSkinID;

    public bool CanClick;
    private float BannedClickTimer;
    public float BannedTime = 0.4f;

    public override void OnEnter(object parm, Action enterFinish = null)
    {
        base.OnEnter(parm, enterFinish);
        StartCoroutine(AutoClose());
        CanClick = false;
        // Taps are blocked for BannedTime seconds (0.4 by default) after entry; Update counts this
        // down.
        BannedClickTimer = BannedTime;
    }

    public override void OnExit(object parm, Action exitFinish = null)
    {
        base.OnExit(parm, exitFinish);
        ClearEvent();
    }

    void Update()
    {
        if (!CanClick)
        {
            BannedClickTimer -= Time.deltaTime;
            if(BannedClickTimer <= 0)
                CanClick = true;
        }
    }

    private void ClearEvent()
    {
        if (OnConfirm == null)
        {
            return;
        }
        // Removes each subscriber one at a time until OnConfirm is empty.
        foreach (Delegate @delegate in OnConfirm.GetInvocationList())
        {
            OnConfirm -= @delegate as Action;
        }
    }

    public void ShowSkin(int SkinID)
    {
        mCurrentShowSkinID = SkinID;
        SingletonUnity<SkinCameraManager>.Instance.OpenCamera(SkinID);

        // Cleared first, so an ID with no skin item shows an empty title instead of the previous
        // skin's title.
        GainSkinLabel.text = string.Empty;
        var skinItem = SingletonUnity<SkinManager>.Instance.GetSkinItemByID(SkinID);
        if (skinItem != null)
        {
            GainSkinLabel.text = skinItem.Title;
        }

        var skinTexture = SingletonUnity<SkinCameraManager>.Instance.GetTextureBySkinID(SkinID);
        if (skinTexture != null)
        {
            this.SkinTexture.mainTexture = skinTexture;
        }
    }

    void OnDisable()
    {
        // Stopping the coroutine here keeps AutoClose from raising OnConfirm after the popup is
        // hidden.
        StopAllCoroutines();
        SingletonUnity<SkinCameraManager>.Instance.CloseCamera(mCurrentShowSkinID);
    }

    IEnumerator AutoClose()
    {
        yield return new WaitForSeconds(3);
        if (OnConfirm != null)
        {
            OnConfirm();
        }
        CloseUI();
    }

    public void Confirm()
    {
        if (!CanClick)
            return;
        if (OnConfirm != null)
        {
            OnConfirm();
        }
        CloseUI();
    }

    public override void Back(object parm = null, Action closeFinish = null)
    {
        if (OnConfirm != null)
        {
            OnConfirm();
        }
        base.Back(parm, closeFinish);
    }
}
