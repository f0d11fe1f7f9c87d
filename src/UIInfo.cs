/*
 * A static table of every screen handed to the UI manager. Each entry is a UIData whose path has
 * no slash, so its name equals its path. The type puts each screen in the base, pop or dialog
 * group; the guide screens and the adjust-setting screen use the pop type.
 */
using UnityEngine;

public class UIInfo
{
    #region UIRoot

    /// <summary>
    /// Each entry is one shared instance created at class initialisation and passed to calls such
    /// as ShowUIWithEnter and CloseUI, so state stored on it, such as curView, is shared by every
    /// caller.
    /// </summary>
    public static UIData MainMenuUIRoot = new UIData("MainMenuUIRoot", UIData.UIType.TYPE_BASE);
    public static UIData SkinMenuUIRoot = new UIData("SkinMenuUIRoot", UIData.UIType.TYPE_BASE);
    public static UIData GameMenuUIRoot = new UIData("GameMenuUIRoot", UIData.UIType.TYPE_BASE);
    public static UIData GameOverMenuUIRoot = new UIData("GameOverMenuUIRoot", UIData.UIType.TYPE_BASE);
    public static UIData GuideMainMenuUIRoot = new UIData("GuideMainMenuUIRoot", UIData.UIType.TYPE_BASE);
    public static UIData ChallengeGameMenuUIRoot = new UIData("ChallengeGameMenuUIRoot", UIData.UIType.TYPE_BASE);
    public static UIData ChallengeGameOverMenuUIRoot = new UIData("ChallengeGameOverMenuUIRoot", UIData.UIType.TYPE_BASE);
    public static UIData ChallengeMenuUIRoot = new UIData("ChallengeMenuUIRoot", UIData.UIType.TYPE_BASE);
    #endregion

    #region pop up

    public static UIData SettingMenuUIRoot = new UIData("SettingMenuUIRoot", UIData.UIType.TYPE_POP);
    public static UIData ChallengeConfirmPop = new UIData("ChallengeConfirmPop", UIData.UIType.TYPE_POP);
    public static UIData RateUsPop = new UIData("RateUsPop", UIData.UIType.TYPE_POP);
    public static UIData BuySkinConfirmPop = new UIData("BuySkinConfirmPop", UIData.UIType.TYPE_POP);
    public static UIData AchievementProgressPop = new UIData("AchievementProgressPop", UIData.UIType.TYPE_POP);
    public static UIData DailyLoginPop = new UIData("DailyLoginPop", UIData.UIType.TYPE_POP);
    public static UIData QuitConfirmPop = new UIData("QuitConfirmPop", UIData.UIType.TYPE_POP);
    public static UIData FinishMenuUIRoot = new UIData("FinishMenuUIRoot", UIData.UIType.TYPE_POP);

    #endregion

    #region dialog

    public static UIData PassLevelInfo = new UIData("PassLevelInfo", UIData.UIType.TYPE_DIALOG);
    public static UIData ChallengeConfirmDialog = new UIData("ChallengeConfirmDialog", UIData.UIType.TYPE_DIALOG);
    /// <summary>
    /// Uses the dialog type, unlike BuySkinConfirmPop, which is a pop.
    /// </summary>
    public static UIData GainSkinConfirmPop = new UIData("GainSkinConfirmPop", UIData.UIType.TYPE_DIALOG);
    public static UIData ChallengeInfoDialog = new UIData("ChallengeInfoDialog", UIData.UIType.TYPE_DIALOG);

    #endregion

    #region guide

    public static UIData GuideMove = new UIData("GuideMove", UIData.UIType.TYPE_POP);
    public static UIData GuideEatFood = new UIData("GuideEatFood", UIData.UIType.TYPE_POP);

    public static UIData BeginnerGuide = new UIData("BeginnerGuide", UIData.UIType.TYPE_POP);

    #endregion

    public static UIData AdjustSettingMenuUIRoot = new UIData("AdjustSettingMenuUIRoot", UIData.UIType.TYPE_POP);
}
