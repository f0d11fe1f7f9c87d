using System;
using UnityEngine;

/// <summary>
/// Opened by ChallengeManager.StartChallenge once the board is set up for the challenge: shows
/// the goal and waits for the player, then starts the run. The back key does not dismiss it, since
/// the run could then never start.
/// </summary>
public class ChallengeConfirmDialog : BaseView
{
    public UILabel MissionLabel;

    public override void OnEnter(object parm, Action enterFinish = null)
    {
        base.OnEnter(parm, enterFinish);

        ChallengeGoal_Base goal = SingletonUnity<ChallengeManager>.Instance.goal;
        MissionLabel.text = goal != null ? goal.GetMissionText() : string.Empty;
    }

    public void StartGame()
    {
        if (!SingletonUnity<UIManager>.Instance.CanInteraction)
        {
            return;
        }

        CloseUI();
        SingletonUnity<GameController>.Instance.StartGame();
    }

    public override void Back(object parm = null, Action closeFinish = null)
    {
    }
}
