/// <summary>
/// Goals a challenge can set: breaking blocks, snake length, score, surviving or dying within a
/// time, distance, forming rows, convening.
/// </summary>
public enum ChallengeType
{
	ChallengeGoal_BreakBlock,
	ChallengeGoal_SnakeLength,
	ChallengeGoal_GainScore,
	ChallengeGoal_SurvivalInYTimes,
	ChallengeGoal_DieInYTimes,
	ChallengeGoal_GainScoreInYTimesWithInvincible,
	ChallengeGoal_MoveDistanceInYTimes,
	ChallengeGoal_MoveDistanceOnlyOneBall,
	ChallengeGoal_FormARow,
	ChallengeGoal_Convene,
    ChallengeGoal_MoveDistance,
}
