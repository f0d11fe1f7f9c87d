using System;
using UnityEngine;

/// <summary>
/// Asks to buy a priced skin: shows the skin's preview and its cost. Confirm raises OnConfirm,
/// whose handler spends the points; Cancel only closes the popup. Subscribers are removed on
/// exit, so a reused popup does not buy again through handlers from an earlier showing.
/// </summary>
public class BuySkinConfirmPop : BaseView
{
    public Action OnConfirm;

    public UILabel CostLabel;
    /// <summary>
    /// The point icon shown beside the cost.
    /// </summary>
    public UISprite CostSprite;
    public UITexture SkinTexture;

    public float BetweenSpace = 20f;

    public override void OnExit(object parm, Action exitFinish = null)
    {
        base.OnExit(parm, exitFinish);
        ClearEvent();
    }

    /// <summary>
    /// Without a render texture for the skin, the previous texture stays on screen.
    /// </summary>
    public void SetSkinTexture(int skinID)
    {
        RenderTexture tex = SingletonUnity<SkinCameraManager>.Instance.GetTextureBySkinID(skinID);
        if (tex != null)
        {
            SkinTexture.mainTexture = tex;
        }
    }

    /// <summary>
    /// Centres the cost label and the point icon as a pair, icon on the left, after the cost text
    /// has changed. With a 60 px label, a 40 px icon and a 20 px gap the label x is 30 and the
    /// icon x is -40.
    /// </summary>
    public void UpdatePosition()
    {
        float halfWidth = (CostLabel.width + BetweenSpace + CostSprite.width) / 2f;

        Vector3 pos = CostLabel.transform.localPosition;
        pos.x = halfWidth - CostLabel.width / 2f;
        CostLabel.transform.localPosition = pos;

        pos = CostSprite.transform.localPosition;
        pos.x = -(halfWidth - CostSprite.width / 2f);
        CostSprite.transform.localPosition = pos;
    }

    public void Confirm()
    {
        if (!SingletonUnity<UIManager>.Instance.CanInteraction)
        {
            return;
        }

        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        if (OnConfirm != null)
        {
            OnConfirm();
        }
        // The confirm handler normally closes the popup already; then this does nothing.
        CloseUI();
    }

    public void Cancel()
    {
        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        CloseUI();
    }

    private void ClearEvent()
    {
        if (OnConfirm == null)
        {
            return;
        }
        foreach (Delegate d in OnConfirm.GetInvocationList())
        {
            OnConfirm -= d as Action;
        }
    }
}
