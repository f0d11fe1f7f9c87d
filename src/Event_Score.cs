/// <summary>
/// Score event keys in death, revive, highest-score order for each mode.
/// </summary>
public enum Event_Score
{
	Score_Level_Death = 0,
	Score_Level_Revive,
	Score_Level_HighestScore,
	Score_Endless_Death,
	Score_Endless_Revive,
	Score_Endless_HighestScore,
}
