/*
 * Scene-wide award block tuning: value range and step for AwardValue, expedite timing and the
 * award interval in seconds.
 */
using UnityEngine;

public class AwardBlockSetting : SingletonUnity<AwardBlockSetting>
{
	public int AwardBlockValueMin = 25;
	public int AwardBlockValueMax = 50;
	public int AwardBlockValueStep = 5;
	public float ExpediteDuration = 8f;
	public float ExpediteRate = 1.5f;
	public float AwardInterval = 20f;
}
