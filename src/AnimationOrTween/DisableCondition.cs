namespace AnimationOrTween
{
	/// <summary>
	/// When disabling the behavior I need to know whether the panel should be considered to be visible (useful when playing animations in reverse on disable).
	/// </summary>
	public enum DisableCondition
	{
		/// <summary>
		/// The sign matches Direction: -1 disables after reverse play, 1 after forward play, and 0
		/// never disables.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
