/*
 * Works out a device quality level once, on the first read of CurrentQuality, from system RAM and
 * graphics memory. It then answers which effects to skip and how much to scale snake length. Of
 * the two memory-based levels, the one that compares smaller wins. The level is recorded as an
 * event only the first time, tracked by a PlayerPrefs flag.
 */
using UnityEngine;

public static class QualityManager {
	
	/// <summary>
	/// Setting this back to false makes the next CurrentQuality read run detection again.
	/// </summary>
	public static bool hasInit=false;
	
	static Quality currentQuality = Quality.Low;

	private static string HasFlurryPhoneQuality_Key = "HasFlurryPhoneQuality";

	/// <summary>
	/// An effect is banned when the level is at or below its threshold; effect types not listed are
	/// never banned.
	/// </summary>
	public static bool IsBannedEffect(EffectType effectType){
		Quality quality = CurrentQuality;
		switch (effectType) {
		case EffectType.FoodFloatAnim:
			return quality <= Quality.Worst;
		case EffectType.EatFoodEffect:
			return quality <= Quality.Low;
		case EffectType.FoodAnimation:
			return quality <= Quality.Low;
		case EffectType.SkinEffect:
			return quality <= Quality.Medium;
		case EffectType.ScreenEffect:
			return quality <= Quality.Medium;
		case EffectType.BlockEffect:
			return quality <= Quality.Low;
		case EffectType.BlockCollidedEffect:
			return quality <= Quality.Worst;
		case EffectType.BlockDestroyEffect:
			return quality <= Quality.Worst;
		case EffectType.EatFoodScaleAnim:
			return quality <= Quality.Low;
		case EffectType.BodyAnimation:
			return quality <= Quality.Low;
		case EffectType.BodyFaceChange:
			return quality <= Quality.Medium;
		case EffectType.BlockCollidedScaleAnim:
			return quality <= Quality.Worst;
		case EffectType.BlockModel:
			return quality <= Quality.Worst;
        case EffectType.SausageModel:
            return quality <= Quality.Low;
		default:
			return false;
		}
	}
	
    public static Quality CurrentQuality
    {
        get
        {
            if (!hasInit)
                DetectQuality();
            return currentQuality;
        }
    }

    static void DetectQuality(){
        hasInit = true;

		Quality sysMemory =  GetMemoryQuality();
		currentQuality = sysMemory;

		Quality grapMem = GetGMemoryQuality();
		// Keeps whichever level compares smaller; for example, 2000 MB RAM gives Medium and 200 MB
		// graphics memory gives Low, and the smaller of the two is used.
		if(grapMem<currentQuality)
			currentQuality = grapMem;
		// The flag persists in PlayerPrefs, so the level is recorded once until PlayerPrefs is
		// cleared, not on every launch.
		if (PlayerPrefs.GetInt (HasFlurryPhoneQuality_Key, 0) == 0) {
			FlurryManager.RecordFlurry(Event_Phone.Phone_Quality_Level,currentQuality.ToString());
			PlayerPrefs.SetInt (HasFlurryPhoneQuality_Key, 1);
		}
    }

    //根据内存判断画质
    public static Quality GetMemoryQuality(){
        int systemMemorySize = SystemInfo.systemMemorySize;  //get ram
		Debug.Log ("Memory Test : memory "+systemMemorySize);
		// Thresholds are in megabytes: below 1000 gives Worst, below 1600 Low, below 2500 Medium,
		// otherwise High.
		if(systemMemorySize<1000){
			return Quality.Worst;
		}
		else if(systemMemorySize<1600){
			return Quality.Low;
		}
		else if(systemMemorySize<2500){
			return Quality.Medium;
		}
		else {
			return Quality.High;
		}
    }

    //根据显存判断画质
    public static Quality GetGMemoryQuality(){
        int graphicsMemorySize = SystemInfo.graphicsMemorySize; // Get Graphics Memory
		Debug.Log ("Memory Test : graphics memory "+graphicsMemorySize);

		if( graphicsMemorySize < 150){
			return Quality.Worst;
		}
		else  if( graphicsMemorySize < 280){
			return Quality.Low;
		}else if(graphicsMemorySize < 380){
			return Quality.Medium;
		}else return Quality.High;
	}

    /// <summary>
    /// Multiplier for snake length by quality level, from 1 at High down to 0.5 at Worst.
    /// </summary>
    public static float GetSnakeLengthRate(){
		switch(CurrentQuality){
		case Quality.High:
			return 1f;
		case Quality.Medium:
			return 0.8f;
		case Quality.Low:
			return 0.6f;
		case Quality.Worst:
			return 0.5f;
		default:
			return 1f;
		}
	}
}
