/// <summary>
/// Level event keys, one per level for first play, play and win.
/// </summary>
public enum Event_Level
{
	Level_FirstPlay_LV1,
	Level_FirstPlay_LV2,
	Level_Play_LV1,
	Level_Play_LV2,
	Level_Win_LV1,
	Level_Win_LV2,
}
