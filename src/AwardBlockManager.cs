/*
 * Decides when an award block may appear. Update adds frame time only while the game is running,
 * and once the total passes AwardInterval the timeout flag stays set until ResetTimer.
 * AwardAvailable also needs HasAwardBlock set and the main snake neither expediting nor in
 * remaining power. Loading a game resets the timer and the award count that AwardValue grows with.
 */
using UnityEngine;

public class AwardBlockManager : SingletonUnity<AwardBlockManager>
{
	private float mAwardIntervalTimer = 0f;
	private bool mIntervalTimeOut = false;
	private int mAwardCount = 0;
	private bool mHasAwardBlock = true;
	
	public bool AwardAvailable
	{
		get { return mHasAwardBlock && mIntervalTimeOut && !HasSankeInAward(); }
	}
	
	public bool HasAwardBlock { set { mHasAwardBlock = value; } }

	public int AwardValue
	{
		// With the defaults, a count of 3 gives 25 + 3*5 = 40, while 6 gives 55, clamped to 50.
		get { return Mathf.Clamp(SingletonUnity<AwardBlockSetting>.Instance.AwardBlockValueMin 
				+ mAwardCount * SingletonUnity<AwardBlockSetting>.Instance.AwardBlockValueStep,
				SingletonUnity<AwardBlockSetting>.Instance.AwardBlockValueMin, 
				SingletonUnity<AwardBlockSetting>.Instance.AwardBlockValueMax); }
	}
	
	public int AwardCount { get { return mAwardCount;} set { mAwardCount = value; } }
	
	void OnEnable()
	{
		Messenger.AddListener(MsgType.OnLoadGame, new Callback(OnLoadGame));
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener(MsgType.OnLoadGame, new Callback(OnLoadGame));
	}
	
	private bool HasSankeInAward()
	{
		if (Pool<Snake, SnakeManager>.Instance.HasMainSnake)
		{
			return Pool<Snake, SnakeManager>.Instance.MainSnake.IsExpedite 
				|| Pool<Snake, SnakeManager>.Instance.MainSnake.IsInRemainingPower;
		}
		return false;
	}
	
	private void OnLoadGame()
	{
		ResetTimer();
		mAwardCount = 0;
	}

	void Update()
	{
		if (Singleton<Game>.Instance.GetGameState() != GameState.Running)
		{
			return;
		}
		
		mAwardIntervalTimer += Time.deltaTime;
		// The comparison is strict, so at exactly AwardInterval seconds the flag is not yet set.
		if(mAwardIntervalTimer > SingletonUnity<AwardBlockSetting>.Instance.AwardInterval)
		{
			mIntervalTimeOut = true;
		}
	}
	
	public void ResetTimer()
	{
		mAwardIntervalTimer = 0f;
		mIntervalTimeOut = false;
	}
}
