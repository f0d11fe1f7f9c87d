/*
 * In-game HUD. While enabled it listens through Messenger for score, level progress, goal info and
 * end-of-game, end-of-level or end-of-challenge events, and OnDisable removes every listener; each
 * end event closes the view. OnEnable picks the best score to beat for the current mode, replays
 * the intro tweens and shows level or challenge info. Once the score passes that best, the label
 * turns to the best color and each later score update restarts a two-phase zoom that Update
 * drives. Test builds also show cheat toggles.
 */
using DG.Tweening;
using UnityEngine;

public class GameMenuUIRoot : BaseView
{
    public UILabel ScoreText;
    public GameObject ScoreGO;

    public UIToggle UnDeathToggle;
    public UIToggle InvincibleToggle;

    public GameObject cheatsGO;
    
    public UITweener ScoreTweener;
    public UITweener ProgressTweener;

    private int mCurBestScore;

    private Sequence mScoreSeq;
    public Color mBestColor;
    /// <summary>
    /// Captured in Awake so that OnEnable can remove the best color at the start of a new run.
    /// </summary>
    private Color mOldColor;
    
    public GameObject LevelInfoGO;
    public UILabel CurLevelLabel;
    public UIProgressBar LevelProgress;
    public UILabel GoalInfoLabel;


    private Transform scaleTransform;
    private Vector3 scaleLargenVec = Vector3.one * 1.4f;

    private Vector3 currentScaleVec = Vector3.one;
    /// <summary>
    /// Length in seconds of each half of the zoom pulse, set by PlayScoreAnim.
    /// </summary>
    private float scaleInterval;
    private float scaleIntervalTimer;
    private bool isZoomIn;
    /// <summary>
    /// isZooming stays true for the whole pulse; isZoomIn marks its first half, from 1 to 1.4.
    /// </summary>
    private bool isZooming;

    void Awake()
    {
        mOldColor = ScoreText.color;
        scaleTransform = ScoreText.transform;

        if (SingletonUnity<GameController>.Instance.ForTest)
        {
            cheatsGO.SetActive(true);
        }
    }

    private bool IsIn = false;

    void OnEnable ()
    {
        IsIn = true;
        if(Singleton<Game>.Instance.GetGameMode() == GameMode.Level)
        {
            LevelInfoGO.SetActive(true);
            int level = LevelManager.CurrentLevel;
            CurLevelLabel.text = string.Format("Level {0}", level);
        }else
        {
            LevelInfoGO.SetActive(false);
        }

        // Each AddListener has a matching RemoveListener in UnRegisterMethod; adding one without
        // the other would leave a duplicate listener after the next enable.
        Messenger.AddListener<int>(MsgType.OnScoreChange, UpdateScoreUI);
        Messenger.AddListener(MsgType.OnGameOver, OnGameOver);
        Messenger.AddListener(MsgType.OnLevelOver, OnLevelOver);
        Messenger.AddListener<float>(MsgType.OnLevelProgressUpdate, UpdateLevelProgress);
        Messenger.AddListener(MsgType.CloseGameMenuUI, CloseGameMenuUI);
        // Resets the bar to its start value for the new run.
        UpdateLevelProgress(0);

        Messenger.AddListener<int>(MsgType.OnMainSnakeLengthChange, UpdateLengthUI);
        Messenger.AddListener(MsgType.OnGoalInfoUpdate, UpdateGoalInfo);
        Messenger.AddListener(MsgType.OnChallengeOver, CloseGameMenuUI);
        // The challenge HUD shown again after a revive picks up the goal progress at once.
        GoalInfoLabel.text = Singleton<Game>.Instance.GetGameMode() == GameMode.Challenge ? SingletonUnity<ChallengeManager>.Instance.GoalInfo : string.Empty;

        bool undeath = Singleton<UserLocalData>.Instance.GetSetting(UserLocalDataType.UnDeath);
        UnDeathToggle.value = undeath;
        if (SingletonUnity<GameController>.Instance.ForTest)
        {
            bool invincible = SingletonUnity<GameController>.Instance.Invincible;
            InvincibleToggle.value = invincible;
        }

        // This default covers the modes the switch does not list, such as Challenge.
        mCurBestScore = Singleton<UserLocalData>.Instance.GetBestScore();
        var mode = Singleton<Game>.Instance.GetGameMode();
        switch (mode)
        {
            case GameMode.Normal:
                mCurBestScore = Singleton<UserLocalData>.Instance.GetBestScore();
                break;
            case GameMode.Level:
                mCurBestScore = LevelManager.LevelBestScore;
                break;
        }

        if (ScoreTweener != null)
        {
            ScoreTweener.ResetToBeginning();
            ScoreTweener.PlayForward();
        }
        
        if (ProgressTweener != null)
        {
            ProgressTweener.ResetToBeginning();
            ProgressTweener.PlayForward();
        }

        ScoreText.color = mOldColor;
        // Runs the score handler with the current score. If that score already beats the best, the
        // label turns to the best color and pulses at once.
        UpdateScoreUI(SingletonUnity<GameController>.Instance.Score);
        SingletonUnity<UIManager>.Instance.CurrentInterface = InterfaceName.GameMenu;
    }

    void OnDisable()
    {
        UnRegisterMethod();
    }

    void Update()
    {
        if (isZooming && scaleTransform != null)
        {
            bool timerOut = false;
            scaleIntervalTimer += Time.deltaTime;
            var percent = 0f;
            if (scaleInterval != 0)
            {
                percent = Mathf.Clamp01(scaleIntervalTimer/scaleInterval);
            }
            // Percent is computed before the reset and clamped to 1 when the timer overruns, so
            // each phase ends exactly on its target scale.
            if (scaleIntervalTimer > scaleInterval)
            {
                scaleIntervalTimer = 0;
                timerOut = true;
            }

            if (isZoomIn)
            {
                if (timerOut)
                {
                    isZoomIn = false;
                }
                currentScaleVec = Vector3.Lerp(Vector3.one, scaleLargenVec, percent);
            }
            else
            {
                if (timerOut)
                {
                    isZooming = false;
                }
                currentScaleVec = Vector3.Lerp(scaleLargenVec, Vector3.one, percent);
            }

            scaleTransform.localScale = currentScaleVec;
        }
    }

    private void UnRegisterMethod()
    {
        Messenger.RemoveListener<int>(MsgType.OnScoreChange, UpdateScoreUI);
        Messenger.RemoveListener(MsgType.OnGameOver, OnGameOver);
        Messenger.RemoveListener(MsgType.OnLevelOver, OnLevelOver);
        Messenger.RemoveListener<float>(MsgType.OnLevelProgressUpdate, UpdateLevelProgress);
        Messenger.RemoveListener(MsgType.CloseGameMenuUI, CloseGameMenuUI);
        Messenger.RemoveListener<int>(MsgType.OnMainSnakeLengthChange, UpdateLengthUI);
        Messenger.RemoveListener(MsgType.OnGoalInfoUpdate, UpdateGoalInfo);
        Messenger.RemoveListener(MsgType.OnChallengeOver, CloseGameMenuUI);
    }

    #region Button CallBack

    public void Adjust()
    {
        ShowUI(UIInfo.AdjustSettingMenuUIRoot);
    }

    private void UpdateLevelProgress(float progress)
    {
		// Maps 0..1 onto 0.015..0.986, so the bar never shows fully empty or fully full; for
		// example, 0.5 gives 0.5005.
		LevelProgress.value = Mathf.Lerp (0.015f, 0.986f, progress);
    }

    private void UpdateGoalInfo()
    {
        // Goal progress only comes in a challenge, where the level info has no place.
        LevelInfoGO.SetActive(false);
        GoalInfoLabel.text = SingletonUnity<ChallengeManager>.Instance.GoalInfo;
    }

    private void UpdateLengthUI(int length)
    {
        
    }

    private void UpdateScoreUI(int score)
    {
        ScoreText.text = score.ToString();
        
        // Compared with the best score captured in OnEnable, so every update above it restarts the
        // pulse from the beginning.
        if (score > mCurBestScore)
        {
            ScoreText.color = mBestColor;
            PlayScoreAnim();
        }
    }

    private void PlayScoreAnim()
    {
        // Each half of the pulse lasts half the main snake's block animation speed, for example
        // 0.1 gives 0.05; with no main snake it lasts 0.04.
        var mainSnake = Pool<Snake, SnakeManager>.Instance.MainSnake;
        float Interval = 0.04f;
        if (mainSnake != null)
        {
            var mainSnakeInterval = mainSnake.GetBlockAnimationSpeed();
            Interval = mainSnakeInterval / 2;
        }

        isZooming = true;
        isZoomIn = true;
        scaleInterval = Interval;
        scaleIntervalTimer = 0;
    }

    private void OnGameOver()
    {
        CloseUI();
    }

    private void OnLevelOver()
    {
        CloseUI();
    }

    public void UnDeathToggleChange()
    {
        // UIToggle.current is the toggle that raised the callback, so this method only works when
        // wired to a toggle's change event.
        bool undeath = UIToggle.current.value;
        SingletonUnity<GameController>.Instance.IsUnDeath = undeath;
        // Undeath is saved to local data; invincibility stays in memory, and AlwaysInvincible is
        // set only in test builds.
        Singleton<UserLocalData>.Instance.SetSetting(UserLocalDataType.UnDeath, undeath);
    }

    public void InvincibleToggleChange()
    {
        bool invincible = UIToggle.current.value;
        SingletonUnity<GameController>.Instance.Invincible = invincible;
        if (SingletonUnity<GameController>.Instance.ForTest)
        {
            SingletonUnity<SnakeSetting>.Instance.AlwaysInvincible = invincible;
        }
    }


    public void GuideConfirm()
    {
        Singleton<Game>.Instance.SetGameState(GameState.Running);
    }
    #endregion

    /// <summary>
    /// Empty override, so Back does nothing while this HUD is up.
    /// </summary>
    public override void Back(object parm = null, System.Action closeFinish = null)
    {
        
    }

    public void CloseGameMenuUI()
    {
        CloseUI();
    }
}
