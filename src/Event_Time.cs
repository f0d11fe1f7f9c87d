/// <summary>
/// Time event keys for endless, revive, per-level and total play.
/// </summary>
public enum Event_Time
{
	Time_Endless,
	Time_Endless_Revive,
	Time_Play_LV1,
	Time_Play_LV2,
	Time_Total_Play,
}
