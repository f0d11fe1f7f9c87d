/// <summary>
/// Interface identifiers from zero, menus first and then two ad screens.
/// </summary>
public enum InterfaceName
{
    MainMenu,
    GameMenu,
    OverMenu,
    ChallengeMenu,
    SkinMenu,

    AwardAds,
    InterstitialAds,
}
