/*
 * Shows the end-of-run screen: score and best score, a revive offer tied to a rewarded video, and
 * coins that fly into a counter that counts up to the new total. OnEnter stores the pre-run coins,
 * awards coins for the score outside Challenge mode, lays out the labels and starts the fade-in.
 * Update, Restart and ContinueGame do nothing until FadeInFinish sets fadeinFinish. Update then
 * starts the coin animation once, runs the revive countdown and, 1.2 s after Restart, calls
 * CutToMainMenu to open the next menu for the game mode. OnDisable kills the tweens and destroys
 * leftover coins, which GamePointCreator pools.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Audio;
using Ads;
using DG.Tweening;
using DG.Tweening.Core;


public class GameOverMenuUIRoot : BaseView 
{
	public UILabel YourScoreText;
	public UILabel BestScoreText;
	public UILabel BestPrefixText;
	public UIWidget NewRecordSP;
	public UISprite PointSP;
    public UIProgressBar WaitRevive;
    public UIButton ReviveButton;
	public UIButton RestartButton;
    public UILabel TimerCount;
	public UILabel PointCountLabel;

	public TweenAlpha fadeinTween;
    public GameObject MoiveButtonGO;
    public GameObject RestartTextGO;
	public GameObject ScoreRecordInfoGO;

	/// <summary>
	/// Length of the revive window in seconds; the progress bar shows mRemainingTime as a fraction
	/// of it.
	/// </summary>
	private float mWaitForReviveTime = 5f;

	public GameObject StarArrGO;
	public TweenScale[] StarArr;
	public GameObject Crown;

    private Vector3 mOldYourScoreTextPos;
    /// <summary>
    /// Seconds left to revive; mTimerOver stops the countdown in Update, and OnEnter sets it at
    /// once when no revive is offered.
    /// </summary>
    private float mRemainingTime = 0f;
	private bool mTimerOver = false;
	/// <summary>
	/// Set by SetBestText when the score beats the stored best; Restart uses it to choose between
	/// the rate-us page and an interstitial.
	/// </summary>
	private bool mBreakRecord = false;

	/// <summary>
	/// Coins in flight; each removes itself on landing and OnDisable destroys any that are left.
	/// </summary>
	List<GamePoint> gamePointList = new List<GamePoint>();

	public Transform gamePointRoot;
	public Transform pointFrom;
	public Transform pointTo;
	public Transform pointTemp;

	List<Sequence> gamePointAnimSeqList = new List<Sequence>();
	List<Sequence> gamePointScaleAnimSeqList = new List<Sequence>();

	Vector3 gamePointStage1 = new Vector3(1.2f, 1.2f, 1.2f);
	Vector3 gamePointStage2 = new Vector3(1.4f, 1.4f, 1.4f);
	/// <summary>
	/// startPoint and currentPoint hold the coin total before this run's award, targetPoint the
	/// total after it; the counter tween moves currentPoint toward targetPoint.
	/// </summary>
	int startPoint = 0;
	int currentPoint = 0;
	int targetPoint = 0;
	/// <summary>
	/// Punch tween on the counter when a coin lands; killed and replaced on each landing so punches
	/// do not stack.
	/// </summary>
	Tween gamePointMoveTween = null;

	/// <summary>
	/// Guards Update so the coin animation is created only once per entry; OnEnter resets it.
	/// </summary>
	bool gainPointAnimStart = false;
	bool beginIncreaseGamePoint = false;
	bool isFirstGamePointAnimFinish = false;
	/// <summary>
	/// True only outside Challenge mode, where coins were awarded.
	/// </summary>
	bool needGainPointAnimStart = false;

	float gamePointIncreaseSpeed = 100f;
	float gamePointIncreaseTime = 0f;

	//获得金币数提示
	public Transform gainPointTransform;
	public UILabel needAddPointLabel;
	Sequence gainPointSeq = null;
	Tween pointTextTween = null;
	public Transform pointAnimTransform;
	public GameObject pointInfoGO;
	public GameObject challengeInfoGO;

	public GameObject CompleteInfoGO;
	public UILabel CompleteInfo;
	public UILabel challengeInfo;
	public UIProgressBar completeProgressBar;

	Sequence pointAnimSeq = null;

	/// <summary>
	/// False at Low quality or below (see Awake), in which case only the label counts up.
	/// </summary>
	bool hasGainPointAnim = false;

	bool fadeinFinish = false;

	/// <summary>
	/// Records whether the video-skip listener is attached, so OnAdsVideoSkip and OnDisable remove
	/// it only once.
	/// </summary>
	bool isAddAdsVideoSkipListener = false;
	/// <summary>
	/// Restart sets this with a 1.2 s delay; Update counts the delay down and then calls
	/// CutToMainMenu.
	/// </summary>
	bool isCutToMainMenu = false;
	float cutToMainMenuTimer = 0f;



	void Awake()
	{
		// Keep the designed score position; SetBestText lays out from it on each entry so repeated
		// layouts do not drift.
		mOldYourScoreTextPos = YourScoreText.transform.localPosition;

		hasGainPointAnim = true;

		// At Low quality or below the flying coin sprites are skipped and only the counter label
		// counts up.
		if(QualityManager.CurrentQuality <= Quality.Low)
		{
			hasGainPointAnim = false;
		}
	}

    public void OnEnable()
    {
    }

    public override void OnEnter(object  parm,Action enterFinish = null)
    {
        // Info panels start hidden; SetBestText shows the score and point panels again unless in
        // Challenge mode.
        pointInfoGO.SetActive(false);
        challengeInfoGO.SetActive(false);
        CompleteInfoGO.SetActive(false);
        base.OnEnter(parm, enterFinish);

        SetBestText(); 

        PointCountLabel.text = PointManager.GamePoint.ToString();

        // Read the coins before CalcPoint adds the run's award, so startPoint is the pre-run total
        // and the label starts there.
        currentPoint = PointManager.GamePoint;
        startPoint = currentPoint;
		needGainPointAnimStart = false;

        gainPointTransform.gameObject.SetActive(false);
		if (Singleton<Game>.Instance.GetGameMode() != GameMode.Challenge)
		{
			CalcPoint();

			targetPoint = PointManager.GamePoint;
			// Flag locked buy-only skins that this award just made affordable: with 80 coins
			// before and 130 after, a skin costing 100 is flagged, one costing 60 was already
			// affordable and one costing 150 still is not.
			foreach(var kv in SingletonUnity<SkinManager>.Instance.skinItemDic)
			{
				int key = kv.Key;
				UISkinItem item = kv.Value;

				if(item.GainWay == SkinGainWay.Buy && !item.IsUnLock())
				{
					if(item.Cost > startPoint && item.Cost <= targetPoint)
					{
						SingletonUnity<SkinManager>.Instance.SetNotice(key);
					}
				}
			}
			needGainPointAnimStart = true;
		}

        if (SingletonUnity<GameController>.Instance.CanRevive)
        {
            // Logged whenever a revive is allowed, even if no video turns out to be ready.
            FlurryManager.RecordFlurry(Event_Ads.Ads_Show, "AwardVideo");
        }

        // Revive offer: a full five-second window, revive enabled and restart held back until the
        // countdown reaches 2 s or the video is skipped.
        if (SingletonUnity<GameController>.Instance.CanRevive && SingletonUnity<AdsController>.Instance.IsVideoAdsOK())
        {
            FlurryManager.RecordFlurry(Event_Ads.Ads_Show_Success, "AwardVideo_Btn");
			mTimerOver = false;
			mRemainingTime = mWaitForReviveTime;
			UpdateReviveProgressBar();
			ReviveButton.isEnabled = true;
			RestartButton.isEnabled =false;
			MoiveButtonGO.SetActive(true);
			RestartTextGO.SetActive(false);
            isAddAdsVideoSkipListener = true;
            Messenger.AddListener(MsgType.OnAdsVideoSkip, OnAdsVideoSkip);
        }
		else
		{
            // No revive: the countdown counts as over and restart is available at once.
            mTimerOver = true;
            RestartButton.isEnabled = true;
            MoiveButtonGO.SetActive(false);
			RestartTextGO.SetActive(true);
		}

		SingletonUnity<UIManager>.Instance.CurrentInterface = InterfaceName.OverMenu;
		gainPointAnimStart = false;
		gamePointIncreaseSpeed = 100f;

		pointAnimTransform.localScale = Vector3.one;

		fadeinFinish = false;
		// Restart the fade-in from its beginning; fadeinFinish stays false until FadeInFinish
		// runs.
		fadeinTween.ResetToBeginning();
		fadeinTween.Play();
    }

	public void ContinueGame() 
	{
		if(!fadeinFinish)
			return;
		if(!SingletonUnity<UIManager>.Instance.CanInteraction)
			return;
		// Mark the interface as the award video before playing it.
		SingletonUnity<UIManager>.Instance.CurrentInterface = InterfaceName.AwardAds;
		SingletonUnity<AdsController>.Instance.PlayVideoAds();

	}

	private void CalcPoint()
	{
        // OnEnter reads PointManager.GamePoint after this call as the target total.
        SingletonUnity<PointManager>.Instance.GainPointByScore(SingletonUnity<GameController>.Instance.Score);
	}
	
    private void SetBestText()
    {
        int currentScore = 0;
        int bestScore = 0;
		Crown.SetActive(false);

		StarArrGO.SetActive(false);

		ScoreRecordInfoGO.SetActive(true);
		pointInfoGO.SetActive(true);

        // Level and Normal mode save a new best; in Challenge mode score and best both stay 0, so
        // no record is shown and the score panels are hidden.
        if (Singleton<Game>.Instance.GetGameMode() == GameMode.Level)
        {
            currentScore = SingletonUnity<GameController>.Instance.Score;
            bestScore = LevelManager.LevelBestScore;

            // The stored best is updated, but bestScore keeps the old value so the comparison
            // below still detects the record.
            if (currentScore > bestScore)
                LevelManager.LevelBestScore = currentScore;
        }
        else if(Singleton<Game>.Instance.GetGameMode() == GameMode.Normal)
        {
            currentScore = SingletonUnity<GameController>.Instance.Score;
			bestScore = Singleton<UserLocalData>.Instance.GetBestScore();

			if (currentScore > bestScore)
			    Singleton<UserLocalData>.Instance.SetBestScore(currentScore);
        }
        else if(Singleton<Game>.Instance.GetGameMode() == GameMode.Challenge)
		{
			ScoreRecordInfoGO.SetActive(false);
			pointInfoGO.SetActive(false);
		}
		


        YourScoreText.text = currentScore.ToString();
		YourScoreText.transform.localPosition = mOldYourScoreTextPos;
        NewRecordSP.gameObject.SetActive(false);

        float spaceWidth = 20;
        float totalWidth = 0;
        Vector3 pos = Vector3.zero;

		mBreakRecord = false;
        // With a record the badge's half width joins the group: for a badge 60 wide and text 100
        // wide with a 40-wide sprite, totalWidth is 95 and the text sits at x = 15, its right edge
        // at 65 where the badge goes, raised by half the text height.
        if (currentScore > bestScore)
        {
			mBreakRecord = true;
            bestScore = currentScore;
            NewRecordSP.gameObject.SetActive(true);

            pos = mOldYourScoreTextPos;

            float spWidth = NewRecordSP.width / 2;

            totalWidth = ( YourScoreText.width + PointSP.width +  spaceWidth + spWidth) / 2.0f;

            pos.x = totalWidth - YourScoreText.width / 2 - spWidth;
            YourScoreText.transform.localPosition = pos;

            pos.x = pos.x + YourScoreText.width / 2 ;
			pos.y = pos.y + YourScoreText.height/2 ;
            NewRecordSP.transform.localPosition = pos;

            pos = mOldYourScoreTextPos;
            pos.x = -(totalWidth - PointSP.width / 2);
            PointSP.transform.localPosition = pos;

			Vector3 yourScorePos = YourScoreText.transform.localPosition;

			//打破记录发星星
			StarArrGO.SetActive(true);
			// XSign picks the left or right side of the score at random.
			Func<int> XSign = ()=> 
			{
				return UnityEngine.Random.Range(0,2) == 0?1:-1;
			};
			float yOffset = 10;
			float sizeX = YourScoreText.width/2;
			float sizeY = YourScoreText.height/2;
			float moveMinTime = 0.5f;
			float moveMaxTime = 1f;
			float scaleBase = 0.12f;
			float scaleInterval = 0.05f;
			float scaleMaxOffset = 0.25f;


			// Each star lands left or right of the score at random, past its edge by up to 30
			// units and up to 10 plus half the text height above its centre, with a 0.5 to 1 s
			// duration and a start scale of 0.12 ± 0.05.
			foreach(TweenScale star in StarArr)
			{
				pos.x = yourScorePos.x + XSign() * (sizeX +UnityEngine.Random.Range(0,30f));
				pos.y = yourScorePos.y + UnityEngine.Random.Range(0,yOffset + sizeY);
				star.gameObject.transform.localPosition = pos;

				star.duration = UnityEngine.Random.Range(moveMinTime,moveMaxTime);

				float sc = UnityEngine.Random.Range(scaleBase-scaleInterval,scaleBase+scaleInterval);

				if(sc < 0)
					sc = 0;

				Vector3 vsc = new Vector3(sc,sc,sc);
				star.from = vsc;

				float sc1 = UnityEngine.Random.Range(scaleMaxOffset-scaleInterval,scaleMaxOffset-scaleInterval);

				Vector3 vsc1 = new Vector3(sc1,sc1,sc1);
				star.to = vsc1;
			}

        }
        else
        {
            pos = mOldYourScoreTextPos;
            // Centre text and coin sprite as one group: with text width 100, sprite 40 and the 20
            // gap, totalWidth is 80, so the text sits at x = 30 (right edge 80) and the sprite at
            // x = -60 (left edge -80).
            totalWidth = (YourScoreText.width + PointSP.width + spaceWidth) / 2.0f;
            pos.x = totalWidth - YourScoreText.width / 2;
            YourScoreText.transform.localPosition = pos;

            pos.x = -(totalWidth - PointSP.width / 2);
            PointSP.transform.localPosition = pos;
        }

        // The best line uses the same centring for prefix and value, keeping their own y.
        BestScoreText.text = bestScore.ToString();
        spaceWidth = 20;
        totalWidth = (BestScoreText.width + BestPrefixText.width + spaceWidth) / 2.0f;
        pos = BestScoreText.transform.localPosition;
        pos.x = totalWidth - BestScoreText.width / 2;
        BestScoreText.transform.localPosition = pos;
        pos.x = -(totalWidth - BestPrefixText.width / 2);
        BestPrefixText.transform.localPosition = pos;
    }

    public void Restart()
    {
		if (!fadeinFinish)
			return;
        if (!SingletonUnity<UIManager>.Instance.CanInteraction)
            return;

        // In Normal and Level mode a record with rate-us allowed queues the rate-us page instead
        // of an interstitial; Challenge mode always requests an interstitial, and Level mode also
        // ends the level.
        if (Singleton<Game>.Instance.GetGameMode() == GameMode.Normal)
        {
			if (SingletonUnity<GameStatistics>.Instance.RateUsCanAppear && mBreakRecord)
			{
				SingletonUnity<UIManager>.Instance.NeedShowRateUsPage = true;
			}
			else
			{
				SingletonUnity<AdsController>.Instance.PlayInterstitial();
			}
        }
		else if(Singleton<Game>.Instance.GetGameMode() == GameMode.Challenge)
        {
            SingletonUnity<AdsController>.Instance.PlayInterstitial();
        }
        else if (Singleton<Game>.Instance.GetGameMode() == GameMode.Level)
        {
			if (SingletonUnity<GameStatistics>.Instance.RateUsCanAppear && mBreakRecord)
			{
				SingletonUnity<UIManager>.Instance.NeedShowRateUsPage = true;
			}
			else
			{
				SingletonUnity<AdsController>.Instance.PlayInterstitial();
			}
			SingletonUnity<LevelManager>.Instance.OnLevelEnd();
        }

		// Leave through Update after 1.2 s rather than at once.
		isCutToMainMenu = true;
		cutToMainMenuTimer = 1.2f;

        ReviveButton.isEnabled = false;
        RestartButton.isEnabled = false;
		// Play the cut transition and click sound only when no interstitial is showing or the
		// rate-us page is pending.
		if(!SingletonUnity<AdsController>.Instance.IsPlayIntersitial || SingletonUnity<UIManager>.Instance.NeedShowRateUsPage)
		{
			SingletonUnity<UIFXManager>.Instance.CutTo();
			SingletonUnity<AudioManager>.Instance.ButtonClick(false);
		}
    }

	private void CutToMainMenu()
	{
		// Normal and Level return to the main menu; Challenge returns to the challenge menu and
		// sets it to show its confirm prompt.
		if (Singleton<Game>.Instance.GetGameMode() == GameMode.Normal)
		{
			CloseUI(delegate () 
			{
				SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.MainMenuUIRoot, null, null);
			});
		}
		else if (Singleton<Game>.Instance.GetGameMode() == GameMode.Challenge)
		{
			CloseUI(delegate() 
			{
				SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.ChallengeMenuUIRoot,delegate(BaseView view, object param) 
				{
					ChallengeMenuUIRoot challengeMenuUI = view as ChallengeMenuUIRoot;
					challengeMenuUI.needShowChallengeConfirm = true;
				}, null);
			});
		}
		else if(Singleton<Game>.Instance.GetGameMode() == GameMode.Level)
		{
			CloseUI(delegate () {
				SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.MainMenuUIRoot, null, null);
			});
		}
	}

    void Update()
    {
		if (!fadeinFinish)
			return;

		// One coin per coin gained, up to six: a gain of 3 flies 3 coins, a gain of 45 flies 6,
		// and a gain of 0 flies none.
		if(needGainPointAnimStart && !gainPointAnimStart)
		{
			gainPointAnimStart = true;
			int count = targetPoint - currentPoint;
			count = Mathf.Clamp(count,0,6);

			CreateGamePointAnim(count);
		}

		if (isCutToMainMenu)
		{
			cutToMainMenuTimer -= Time.deltaTime;

			if (cutToMainMenuTimer <= 0f)
			{
				isCutToMainMenu = false;
				CutToMainMenu();
			}
		}

        if (!mTimerOver)
        {
            // While time is left the bar and text update and restart appears at 2 s or less; once
            // below 0, revive is withdrawn and the countdown stops.
            if (mRemainingTime >= 0f)
            {
                mRemainingTime -= Time.deltaTime;
                UpdateReviveProgressBar();
                UpdateTimerText();
				if(mRemainingTime <= 2f && !RestartTextGO.activeSelf)
				{
					RestartTextGO.SetActive(true);
					RestartButton.isEnabled = true;
				}
            }
            else
            {
                ReviveButton.isEnabled = false;
                MoiveButtonGO.SetActive(false);
                mTimerOver = true;
            }
        }
    }

    /// <summary>
    /// Video skipped: fall back to restart only and detach the listener once.
    /// </summary>
    public void OnAdsVideoSkip()
    {
        RestartTextGO.SetActive(true); 
        RestartButton.isEnabled = true;
        ReviveButton.isEnabled = false;
        MoiveButtonGO.SetActive(false);
        if(isAddAdsVideoSkipListener)
        {
            isAddAdsVideoSkipListener = false;
            Messenger.RemoveListener(MsgType.OnAdsVideoSkip, OnAdsVideoSkip);
        }
    }

    private void UpdateReviveProgressBar()
    {
        // Clamp01 keeps the bar at 0 once the time goes negative.
        WaitRevive.value = Mathf.Clamp01(mRemainingTime / mWaitForReviveTime);
    }

    private void UpdateTimerText()
    {
        if (mRemainingTime >= 0f)
        {
            // Rounding up makes the label read 5 down to 1: 4.3 s left shows 5, 0.2 s shows 1.
            TimerCount.text = string.Format("{0:G}", Mathf.Ceil(mRemainingTime));
        }
        else
        {
            TimerCount.text = string.Empty;
        }
    }

    void OnDisable()
    {
        // Detach the skip listener, then kill every tween and leftover coin so nothing keeps
        // running once the view is hidden.
        if(isAddAdsVideoSkipListener)
        {
            isAddAdsVideoSkipListener = false;
            Messenger.RemoveListener(MsgType.OnAdsVideoSkip, OnAdsVideoSkip);
        }

	
		//销毁金币动画
		for(int i = 0; i < gamePointAnimSeqList.Count ; i++)
		{
			gamePointAnimSeqList[i].Kill();
		}
		gamePointAnimSeqList.Clear();
		for(int i = 0 ; i < gamePointScaleAnimSeqList.Count ;i ++)
		{
			gamePointScaleAnimSeqList[i].Kill();
		}
		gamePointScaleAnimSeqList.Clear();
		for(int i = 0; i < gamePointList.Count ; i ++)
		{
			gamePointList[i].Destroy();
		}
		gamePointList.Clear();

		if(gainPointSeq != null)
			gainPointSeq.Kill();
		if(pointTextTween != null)
			pointTextTween.Kill();
		if(gamePointMoveTween != null)
			gamePointMoveTween.Kill();
		if(pointAnimSeq != null)
			pointAnimSeq.Kill();
    }

	private void CreateGamePointAnim(int count)
	{
		// Without coin sprites the label counts straight from currentPoint to targetPoint;
		// otherwise coin i waits 0.1 × i s and jumps to pointTo in 0.6 s, and landing plays a
		// bump, punches the counter and destroys the coin.
		if(!hasGainPointAnim)
		{
			int animCount = targetPoint - currentPoint;
			float textAnimTime = CalcPointNumberAnimUseTime(animCount);

			pointTextTween = DOTween.To(()=> currentPoint,x=> 
				{
					currentPoint = x;
					PointCountLabel.text = currentPoint.ToString();
				}, targetPoint, textAnimTime);
		}
		else
		{
			for(int i = 1; i <= count ; i ++)
			{
				GamePoint newGamePoint = Pool<GamePoint,GamePointCreator>.Instance.CreateGamePoint();
				newGamePoint.transform.SetParent(gamePointRoot);
				newGamePoint.transform.position = pointFrom.transform.position;
				newGamePoint.transform.localScale = Vector3.zero;

				gamePointList.Add(newGamePoint);
				newGamePoint.GetComponent<UIWidget>().depth = 10;
				float delay = 0.1f * i;

				TweenCallback landed = ()=>
						{
							SingletonUnity<AudioManager>.Instance.PlaySoundEffect(SoundType.Bump);
							if(gamePointMoveTween != null)
							{
								gamePointMoveTween.Kill();
								gamePointMoveTween = null;
							}
							gamePointMoveTween = pointAnimTransform.DOPunchPosition(new Vector3(1,1,0) * 3,0.08f,10);
							gamePointList.Remove(newGamePoint);
							newGamePoint.Destroy();
						};
				Sequence seq = DOTween.Sequence().AppendInterval(delay).Append(
					newGamePoint.transform.DOJump(pointTo.position,0.04f,1,0.6f))
					.OnComplete(landed);
				// The last coin's second OnComplete replaces the one above, so it lands first and
				// then starts the counter tween.
				if(i == count)
				{
					// With six coins the last lands 1.2 s after the start, and only then does the
					// counter begin, timed from the gain left at build time.
					int currentIncreaseCount = targetPoint - currentPoint;
					float animNeedTime = CalcPointNumberAnimUseTime(currentIncreaseCount);
					seq.OnComplete(()=>
						{
							landed();
							pointTextTween = DOTween.To(()=> currentPoint,x=> 
								{
									currentPoint = x;
									PointCountLabel.text = currentPoint.ToString();
								}, targetPoint, animNeedTime);
						});
				}
				gamePointAnimSeqList.Add(seq);

				// Runs beside the jump with the same delay: up to full size in 0.33 s, then back
				// to 0 over 0.47 s.
				Sequence scaleSeq = DOTween.Sequence().AppendInterval(delay).Append(newGamePoint.transform.DOScale(Vector3.one,0.33f)).Append(
					newGamePoint.transform.DOScale(Vector3.one * 0,0.47f));
				gamePointScaleAnimSeqList.Add(scaleSeq);
			}
		}

	}

	private float CalcPointAnimUseTime()
	{
		int animCount = targetPoint - startPoint;

		//200个金币跳跃一次 并且为整数
		int jumpCount = animCount/200 + 1; //为了避免除不尽的情况加了1 可理解为有几次跳跃
		float jumpCountFactor = jumpCount/5f; //金币跳跃次数描述
		float result = Mathf.Lerp(0.5f,5,jumpCountFactor); //金币跳跃效果最大不能大于5

		return result;
	}

	private float CalcPointNumberAnimUseTime(int animCount)
	{
		// Duration grows with the gain in bands: 10 coins take 0.35 s, 30 take 0.8 s, 200 take 1.4
		// s and over 500 take 2.5 s; a gain of 0 or less gives 0.2 s because Lerp clamps.
		if(animCount <= 20)
		{
			return Mathf.Lerp(0.2f,0.5f,animCount/20f);
		}
		else if(animCount <= 50 )
		{
			return Mathf.Lerp(0.5f,1,animCount/50f);
		}
		else if(animCount <= 500 )
		{
			return Mathf.Lerp(1,2,animCount/500f);
		}
		else
		{
			return 2.5f;
		}
	}

	/// <summary>
	/// Ignores the back action; the screen offers Restart and the revive video instead.
	/// </summary>
	public override void Back(object parm = null,Action closeFinish = null)
	{
	}


	/// <summary>
	/// Unlocks Update, Restart and ContinueGame, which return at once until this runs.
	/// </summary>
	public void FadeInFinish()
	{
		fadeinFinish = true;
	}
}

/// <summary>
/// Coin sprite instance handed out by GamePointCreator's pool.
/// </summary>
public class GamePoint : PoolInstance {

}
	
public class GamePointCreator : Pool<GamePoint,GamePointCreator>
{
	/// <summary>
	/// Resources path of the coin prefab that OnAwake loads as the pool's template.
	/// </summary>
	readonly string PrefabPath =  "UI/GamePoint";

    protected override void OnAwake()
    {
        base.OnAwake();

		InstancePrefab = Resources.Load<GamePoint>(PrefabPath);

    }

	public GamePoint CreateGamePoint()
	{
		// OnDisable and the landing callback call Destroy on coins taken from here.
		return CreatePoolInstance();
	}
}
