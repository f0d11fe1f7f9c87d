/// <summary>
/// Kinds of achievement: challenges, level passes, revives, high scores, plays and points.
/// </summary>
public enum AchievementType
{
	Challenge,
	PassLevel,
	Revive,
	HighScore,
	Play,
	Point,
}
