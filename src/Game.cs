/// <summary>
/// Holds the current GameState and GameMode as plain fields. The setters overwrite the values
/// without checks or notifications.
/// </summary>
public class Game : Singleton<Game>
{
    private GameState mGameState;
    private GameMode mGameMode;

    public GameState GetGameState()
    {
        return mGameState;
    }

    public void SetGameState(GameState gameState)
    {
        mGameState = gameState;
    }

    public GameMode GetGameMode()
    {
        return mGameMode;
    }

    public void SetGameMode(GameMode gameMode)
    {
        mGameMode = gameMode;
    }
}
