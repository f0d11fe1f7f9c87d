/// <summary>
/// Tool event keys; Exit_Page is the only member, valued zero.
/// </summary>
public enum Event_Tools
{
	Exit_Page,
}
