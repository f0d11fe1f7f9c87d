/*
 * A popup that shows one achievement's progress bar, progress text and description, plus a skin
 * preview rendered to a texture. The caller fills it through SetAchievementProgress and
 * SetSkinTexture. The skin ID stored by SetSkinTexture is what the test-only unlock button acts on
 * later.
 */
using System;
using UnityEngine;

public class AchievementProgressPop : BaseView
{
    public UIProgressBar achievementProgress;
    public UILabel AchievementLabel;
    public UILabel ContentLabel;

    public UITexture SkinTexture;

    public GameObject CheatsGO;
    /// <summary>
    /// The cheat controls are only switched on when the game runs in test mode. Otherwise they keep
    /// whatever active state the prefab gives them.
    /// </summary>
    void Awake()
    {
        if(GameController.Instance.ForTest)
        {
            CheatsGO.SetActive(true);
        }
    }

    public void Confirm()
    {
        Audio.AudioManager.Instance.ButtonClick();
        CloseUI();
    }

    public override void OnEnter(object parm, Action enterFinish = null)
    {
        base.OnEnter(parm, enterFinish);
    }

    int mCurrentAchievementID;

    /// <summary>
    /// If the ID is unknown, a warning is logged and the labels and bar keep whatever they showed
    /// before.
    /// </summary>
    public void SetAchievementProgress(int achievementID)
    {
        mCurrentAchievementID = achievementID;

        Achievement.AchievementBase achievement = SingletonUnity<AchievementManager>.Instance.GetAchievementByID(achievementID);

        if (achievement == null)
        {
            Debug.LogWarning("no achievement with id "+ achievementID);
            return;
        }
        achievementProgress.value = achievement.GetProgress();
        AchievementLabel.text = achievement.GetProgressText();

        ContentLabel.text = achievement.Content;
    }

    int mCurrentShowSkinID;
    public void SetSkinTexture(int skinID)
    {
        mCurrentShowSkinID = skinID;
        RenderTexture tex = SingletonUnity<SkinCameraManager>.Instance.GetTextureBySkinID(skinID);

        // A null texture leaves the previous skin image in place, though the skin ID has already
        // been updated.
        if (tex != null)
        {
            SkinTexture.mainTexture = tex;

        }
    }

    /// <summary>
    /// Unlocks the skin last passed to SetSkinTexture, but only if it is still locked, then
    /// refreshes every skin item's display.
    /// </summary>
    public void Test_UnlockSkin()
    {
        if (!SingletonUnity<SkinManager>.Instance.IsUnLock(mCurrentShowSkinID))
        {
            SingletonUnity<SkinManager>.Instance.UnLockSkin(mCurrentShowSkinID);
            SingletonUnity<SkinManager>.Instance.UpdateAllSkinItemShow();
        }
    }
}
