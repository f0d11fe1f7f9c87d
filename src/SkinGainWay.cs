/// <summary>
/// 皮肤获取方式
/// </summary>
public enum SkinGainWay
{

	/// <summary>
	/// Each value is explicit, so reordering the members leaves Buy 0, Achievement 1 and Free 2.
	/// </summary>
	Buy = 0,
	
	Achievement = 1,

	Free = 2

}
