using System;
using UnityEngine;

/// <summary>
/// Asks to start the chosen challenge (ChallengeManager.goal). Confirm raises OnConfirm, whose
/// handler starts the challenge; Cancel only closes the popup. Subscribers are removed on exit,
/// so a reused popup does not call handlers from an earlier showing.
/// </summary>
public class ChallengeConfirmPop : BaseView
{
    public Action OnConfirm;

    /// <summary>
    /// The challenge menu that opened this popup.
    /// </summary>
    [HideInInspector]
    public ChallengeMenuUIRoot challengeMenuView;

    public UILabel ChallengeNameLabel;
    public UILabel MissionLabel;

    public override void OnEnter(object parm, Action enterFinish = null)
    {
        base.OnEnter(parm, enterFinish);

        ChallengeGoal_Base goal = SingletonUnity<ChallengeManager>.Instance.goal;
        ChallengeNameLabel.text = goal != null ? goal.ChallengeName : string.Empty;
        MissionLabel.text = goal != null ? goal.GetMissionText() : string.Empty;
    }

    public override void OnExit(object parm, Action exitFinish = null)
    {
        base.OnExit(parm, exitFinish);
        ClearEvent();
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
