/// <summary>
/// Single event key, used for the device quality level.
/// </summary>
public enum Event_Phone
{
	Phone_Quality_Level,
}
