namespace AnimationOrTween
{
	/// <summary>
	/// The values 0 to 2 are explicit, so reordering the members keeps each number.
	/// </summary>
	public enum EnableCondition
	{
		/// <summary>
		/// 无
		/// </summary>
		DoNothing = 0,
		
		/// <summary>
		/// 激活后播放动画
		/// </summary>
		EnableThenPlay = 1,
		
		/// <summary>
		/// 忽略禁用状态
		/// </summary>
		IgnoreDisabledState = 2,
	}
}
