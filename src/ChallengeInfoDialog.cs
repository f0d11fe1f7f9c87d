using System;
using UnityEngine;

/// <summary>
/// Banner with the outcome of a challenge and the goal's progress. It closes itself after the
/// time set by SetAutoCloseTime, or stays until ChallengeManager closes it when that time is
/// negative. The back key does not dismiss it.
/// </summary>
public class ChallengeInfoDialog : BaseView
{
    public UILabel InfoLabel;
    public UILabel CompletedInfoLabel;

    bool mNeedToClose;
    float mCloseTimer;

    public override void OnEnter(object parm, Action enterFinish = null)
    {
        // No auto close unless SetAutoCloseTime asks for one.
        mNeedToClose = false;
        base.OnEnter(parm, enterFinish);
    }

    public void SetChallengeInfo(string info)
    {
        InfoLabel.text = info ?? string.Empty;
    }

    /// <summary>
    /// Closes the dialog after closeTime seconds of unscaled time; a negative time never closes
    /// it.
    /// </summary>
    public void SetAutoCloseTime(float closeTime)
    {
        mNeedToClose = closeTime >= 0f;
        mCloseTimer = closeTime;
    }

    void Update()
    {
        if (mNeedToClose)
        {
            // Unscaled, because the game runs in slow motion while the outcome shows.
            mCloseTimer -= Time.unscaledDeltaTime;
            if (mCloseTimer <= 0f)
            {
                mNeedToClose = false;
                CloseUI();
            }
        }
    }

    public override void Back(object parm = null, Action closeFinish = null)
    {
    }
}
