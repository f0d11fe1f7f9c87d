/*
 * Holds the snake's tuning values as a scene singleton. Most settings exist twice: a public
 * P-prefixed field set in the inspector and a private m-prefixed copy filled from DataManager's
 * snake data when Awake runs ResetData. Each paired property returns the P field while
 * UsePanelValue is true and the loaded copy otherwise. The setters that exist write both, so an
 * assigned value holds whichever source is selected. SnakeMaxLength, SuperSpeedLevel, IsReverse
 * and CollidedInterval sit outside this pairing.
 */
using UnityEngine;

public class SnakeSetting : SingletonUnity<SnakeSetting>
{
	/// <summary>
	/// Chooses the source for every paired property below; switching it at runtime changes what
	/// they return at once, since nothing is cached.
	/// </summary>
	public bool UsePanelValue = true;

	public float CentimeterToMeter = 1;

	public float VerticalToHorizontalTreshold = 100;
	public float SmoothVerticalTime;
	public float SmoothHorizontalTime = 0.05f;

	public float CameraSmoothTime = 0.2f;

	public float SnakeMaxLengthThreshold = 25;
	/// <summary>
	/// Rounded up after scaling by the quality rate, so with the default 25 and a rate of 0.5 the
	/// result is 12.5, returned as 13.
	/// </summary>
	public int SnakeMaxLength
	{
		get { return Mathf.CeilToInt(SnakeMaxLengthThreshold * QualityManager.GetSnakeLengthRate()); }
	}
	public float ScaleDelta = 0.1f;
	public float SnakeEatFoodScale = 1.5f;
	public float SnakeScaleTime = 0.1f;
	
	/// <summary>
	/// Inspector value; the private copy beside it is overwritten from saved snake data in
	/// ResetData.
	/// </summary>
	public int PDefaultLength = 10;
	private int mDefaultLength = 10;
	public int DefaultLength 
	{
		get
		{ 
			return (UsePanelValue) ? 
				PDefaultLength : 
					mDefaultLength;
		}
		// Writes both copies so the new length holds whether UsePanelValue is on or off.
		set
		{ 
			PDefaultLength = value;
			mDefaultLength = value; 
		}
	}

	public float PSnakeBodySpacing = 0.3f;
	private float mSnakeBodySpacing = 0.3f;
	/// <summary>
	/// Getter only: a change must go through the P field, and it shows only while UsePanelValue is
	/// true.
	/// </summary>
	public float SnakeBodySpacing 
	{ 
		get
		{ 
			return (UsePanelValue) ? 
				PSnakeBodySpacing : 
					mSnakeBodySpacing;  
		}
	}
	
	public float PPathSpacing = 0.3f;
	private float mPathSpacing = 0.3f;
	public float PathSpacing 
	{ 
		get
		{ 
			return (UsePanelValue) ? 
				PPathSpacing : 
					mPathSpacing;  
		}
	}
	
	public float PHeadScale = 1.2f;
	private float mHeadScale = 1.2f;
	public float HeadScale
	{
		get
		{ 
			return (UsePanelValue) ?
				PHeadScale :
					mHeadScale; 
		}
	}
	public bool PAlwaysInvincible = false;
	private bool mAlwaysInvincible = false;
	public bool AlwaysInvincible
	{
		get
		{ 
			return (UsePanelValue) ?
				PAlwaysInvincible :
					mAlwaysInvincible;  
		}
		set
		{ 
			PAlwaysInvincible = value;
			mAlwaysInvincible = value; 
		}
	}
	public bool PIsSuperSpeed = false;
	private bool mIsSuperSpeed = false;
	public bool IsSuperSpeed 
	{
		get
		{ 
			return (UsePanelValue) ?
				PIsSuperSpeed :
					mIsSuperSpeed;  
		}
		set
		{ 
			PIsSuperSpeed = value;
			mIsSuperSpeed = value; 
		}
	}
	public float PSnakeHorizontalSpeedMax = 10;
	private float mSnakeHorizontalSpeedMax = 10;
	public float SnakeHorizontalSpeedMax
	{
		get
		{ 
			return (UsePanelValue) ?
				PSnakeHorizontalSpeedMax :
					mSnakeHorizontalSpeedMax;  
		}
		set
		{ 
			PSnakeHorizontalSpeedMax = value;
			mSnakeHorizontalSpeedMax = value; 
		}
	}
	
	/// <summary>
	/// mSuperSpeedLevel sits among the paired fields but has no panel twin and is not loaded by
	/// ResetData, so it starts at 1 until SuperSpeedLevel is assigned.
	/// </summary>
	public int PSuperSpeedLevelCount = 5;
	private int mSuperSpeedLevel = 1;
	private int mSuperSpeedLevelCount = 5;
	public int SuperSpeedLevelCount
	{
		get
		{ 
			return (UsePanelValue) ?
				PSuperSpeedLevelCount :
					mSuperSpeedLevelCount;  
		}
		set
		{ 
			PSuperSpeedLevelCount = value;
			mSuperSpeedLevelCount = value;
		}
	}
	/// <summary>
	/// Plain field access; UsePanelValue has no effect here.
	/// </summary>
	public int SuperSpeedLevel
	{
		get { return mSuperSpeedLevel;}
		set { mSuperSpeedLevel = value; }
	}

	public float PSnakeVerticalSpeedMin = 4;
	private float mSnakeVerticalSpeedMin = 4;
	public float SnakeVerticalSpeedMin
	{
		get
		{ 
			return (UsePanelValue) ?
				PSnakeVerticalSpeedMin :
				mSnakeVerticalSpeedMin;  
		}
		set
		{ 
			PSnakeVerticalSpeedMin = value;
			mSnakeVerticalSpeedMin = value;
		}
	}
	public float PSnakeVerticalSpeedMax = 7;
	private float mSnakeVerticalSpeedMax = 7;
	public float SnakeVerticalSpeedMax
	{
		get
		{ 
			return (UsePanelValue) ?
				PSnakeVerticalSpeedMax :
				mSnakeVerticalSpeedMax;  
		}
		set
		{ 
			PSnakeVerticalSpeedMax = value;
			mSnakeVerticalSpeedMax = value;
		}
	}
	/// <summary>
	/// The acceleration count and the level, length and distance limits below have getters only, so
	/// they come from the inspector or the loaded data and cannot be assigned through the property.
	/// </summary>
	public int PSnakeVerticalSpeedAccelerationCount = 50;
	private int mSnakeVerticalSpeedAccelerationCount = 50;
	public int SnakeVerticalSpeedAccelerationCount 
	{
		get
		{ 
			return (UsePanelValue) ?
				PSnakeVerticalSpeedAccelerationCount :
					mSnakeVerticalSpeedAccelerationCount;  
		}
	}
	public int PSnakeVerticalSpeedLevelCount = 10;
	private int mSnakeVerticalSpeedLevelCount = 10;
	public int SnakeVerticalSpeedLevelCount
	{
		get
		{ 
			return (UsePanelValue) ?
				PSnakeVerticalSpeedLevelCount :
					mSnakeVerticalSpeedLevelCount; 
		}
	}
	public int PSnakeVerticalSpeedAccelerationLengthMin = 10;
	private int mSnakeVerticalSpeedAccelerationLengthMin = 10;
	public int SnakeVerticalSpeedAccelerationLengthMin
	{
		get
		{ 
			return (UsePanelValue) ?
				PSnakeVerticalSpeedAccelerationLengthMin :
					mSnakeVerticalSpeedAccelerationLengthMin;  
		}
	}
	public int PSnakeVerticalSpeedAccelerationLengthMax = 80;
	private int mSnakeVerticalSpeedAccelerationLengthMax = 80;
	public int SnakeVerticalSpeedAccelerationLengthMax
	{
		get
		{ 
			return (UsePanelValue) ?
				PSnakeVerticalSpeedAccelerationLengthMax :
					mSnakeVerticalSpeedAccelerationLengthMax;  
		}
	}
	public int PSnakeVerticalSpeedAccelerationDistanceMin = 50;
	private int mSnakeVerticalSpeedAccelerationDistanceMin = 50;
	public int SnakeVerticalSpeedAccelerationDistanceMin
	{
		get
		{ 
			return (UsePanelValue) ?
				PSnakeVerticalSpeedAccelerationDistanceMin :
					mSnakeVerticalSpeedAccelerationDistanceMin;  
		}
	}
	public int PSnakeVerticalSpeedAccelerationDistanceMax = 500;
	private int mSnakeVerticalSpeedAccelerationDistanceMax = 500;
	public int SnakeVerticalSpeedAccelerationDistanceMax
	{
		get
		{ 
			return (UsePanelValue) ?
				PSnakeVerticalSpeedAccelerationDistanceMax :
					mSnakeVerticalSpeedAccelerationDistanceMax;  
		}
	}
	/// <summary>
	/// Both copies default to ComputeByLength until loaded data replaces the private one.
	/// </summary>
	public SnakeVerticalSpeedMode PSnakeVerticalSpeedMode = SnakeVerticalSpeedMode.ComputeByLength;
	private SnakeVerticalSpeedMode mSnakeVerticalSpeedMode = SnakeVerticalSpeedMode.ComputeByLength;
	public SnakeVerticalSpeedMode SnakeVerticalSpeedMode
	{
		get
		{ 
			return (UsePanelValue) ?
				PSnakeVerticalSpeedMode :
					mSnakeVerticalSpeedMode;  
		}
		set
		{ 
			PSnakeVerticalSpeedMode = value;
			mSnakeVerticalSpeedMode = value;
		}
	}
	public SnakeBodyForwardMode PSnakeBodyForwardMode = SnakeBodyForwardMode.LookPre;
	private SnakeBodyForwardMode mSnakeBodyForwardMode = SnakeBodyForwardMode.LookPre;
	public SnakeBodyForwardMode SnakeBodyForwardMode
	{
		get
		{ 
			return (UsePanelValue) ?
				PSnakeBodyForwardMode :
					mSnakeBodyForwardMode;  
		}
	}

	public bool IsReverse = false;
	
	/// <summary>
	/// Linear from 0.1 at time 0 down to 0.01 at time 20; at time 10 it evaluates to 0.055.
	/// </summary>
	public AnimationCurve CollidedInterval = AnimationCurve.Linear(0,0.1f,20,0.01f);
	
	/// <summary>
	/// The private copies are filled once here; since ResetData is private and called only from
	/// Awake, later changes to the saved data are not re-read.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();
		ResetData();
	}
	
	/// <summary>
	/// Calls LoadData before any GetSnakeData read, then copies each stored snake value into its
	/// private field. The P fields and mSuperSpeedLevel are left untouched, so the inspector values
	/// survive.
	/// </summary>
	private void ResetData()
	{
		DataManager.LoadData();
		
		mDefaultLength = DataManager.GetSnakeData().DefaultLength;
		mSnakeBodySpacing = DataManager.GetSnakeData().SnakeBodySpacing;
		mPathSpacing = DataManager.GetSnakeData().PathSpacing;
		mHeadScale = DataManager.GetSnakeData().HeadScale;
		mSnakeHorizontalSpeedMax = DataManager.GetSnakeData().SnakeHorizontalSpeedMax;
		mAlwaysInvincible = DataManager.GetSnakeData().AlwaysInvincible;
		mIsSuperSpeed = DataManager.GetSnakeData().IsSuperSpeed;
		mSuperSpeedLevelCount = DataManager.GetSnakeData().SuperSpeedLevelCount;
		
		mSnakeVerticalSpeedMin = DataManager.GetSnakeData().SnakeVerticalSpeedMin;
		mSnakeVerticalSpeedMax = DataManager.GetSnakeData().SnakeVerticalSpeedMax;
		mSnakeVerticalSpeedAccelerationCount = DataManager.GetSnakeData().SnakeVerticalSpeedAccelerationCount;
		mSnakeVerticalSpeedLevelCount = DataManager.GetSnakeData().SnakeVerticalSpeedLevelCount;
		mSnakeVerticalSpeedAccelerationLengthMin = DataManager.GetSnakeData().SnakeVerticalSpeedAccelerationLengthMin;
		mSnakeVerticalSpeedAccelerationLengthMax = DataManager.GetSnakeData().SnakeVerticalSpeedAccelerationLengthMax;
		mSnakeVerticalSpeedAccelerationDistanceMin = DataManager.GetSnakeData().SnakeVerticalSpeedAccelerationDistanceMin;
		mSnakeVerticalSpeedAccelerationDistanceMax = DataManager.GetSnakeData().SnakeVerticalSpeedAccelerationDistanceMax;
		mSnakeVerticalSpeedMode = DataManager.GetSnakeData().SnakeVerticalSpeedMode;
		mSnakeBodyForwardMode = DataManager.GetSnakeData().SnakeBodyForwardMode;
	}
	
}
