/*
 * Sound effect identifiers, numbered from zero in declaration order.
 */
namespace Audio
{
	public enum SoundType
	{
		EatFood = 0,
		SnakeDeath,
		
		/// <summary>
		/// Bump_V1 to Bump_V5 follow Bump consecutively.
		/// </summary>
		Bump,
		Bump_V1,
		Bump_V2,
		Bump_V3,
		Bump_V4,
		Bump_V5,
		
		DeathBlockBump,
		
		BlockBroken,
		DeathBlockBroken,
		
		ButtonClick,
		ModeButtonClick,
		
		Smash,
		
		CutSausage,
		CutSausageBG,
		
		BurnSausage,
		ElectricSausage,
		ScissorsSausage,
		ScissorsSausage1,
		LevelWin
	}
}
