/// <summary>
/// Game modes; Level and Guide continue implicitly as 2 and 3.
/// </summary>
public enum GameMode
{
    Normal = 0,

    Challenge = 1,

    Level,

    Guide,
}
