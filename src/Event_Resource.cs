/// <summary>
/// Resource event keys, implicitly numbered 0 to 2 from Resource_Skin.
/// </summary>
public enum Event_Resource
{
	Resource_Skin = 0,
	Resource_FirstUseSkin,
	Resource_Point,
}
