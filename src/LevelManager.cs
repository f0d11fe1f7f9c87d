/*
 * Runs one level-mode attempt: StartLevel resets state, LateUpdate tracks the main snake's forward
 * progress, and PlayerDeath or FinishLevel only raise flags that LateUpdate acts on.
 * OnLevelCompleted then either saves the run's results and moves the stored level on, or clears
 * them. After a pass, a DOTween tween slows time, Update waits PassLevelTime in unscaled seconds,
 * eases time back and opens the finish menu. After a death it waits SnakeDeathTime and opens the
 * game-over menu. Level, carry-over scores and first-play flags live in PlayerPrefs, and events
 * are reported through FlurryManager.
 */
using UnityEngine;
using DG.Tweening;

public class LevelManager : SingletonUnity<LevelManager> {
    private static string gameScore_Key = "Level_GameScore";
    public static int LevelBestScore {
        get {
            return PlayerPrefs.GetInt(bestScore_Key, 0);
        }
        set {
            PlayerPrefs.SetInt(bestScore_Key, value);
        }
    }

    private static string snakeScore_Key = "Level_SnakeScore";

    private static string snakeLength_Key = "Level_SnakeLength";

    private static string currentLevel_Key = "Level_CurrentLevel";
    public static int CurrentLevel {
        get {
            // Defaults to 1, so levels are numbered from 1.
            return PlayerPrefs.GetInt(currentLevel_Key, 1);
        }
        set {
            PlayerPrefs.SetInt(currentLevel_Key, value);
        }
    }
    

    private static string awardBlockCount_Key = "Level_AwardBlockCount";
    
    private static string bestScore_Key = "Level_BestScore";
    
    public static int GameScore {
        get {
            return PlayerPrefs.GetInt(gameScore_Key, 0);
        }
        set {
            PlayerPrefs.SetInt(gameScore_Key, value);
        }
    }

    public static int SnakeScore {
        get {
            return PlayerPrefs.GetInt(snakeScore_Key, 0);
        }
        set {
            PlayerPrefs.SetInt(snakeScore_Key, value);
        }
    }
    
    public static int SnakeLength {
        get {
            // The default is the snake setting's length, but OnUnFinishLevel stores 0 explicitly,
            // and after that 0 is read back.
            return PlayerPrefs.GetInt(snakeLength_Key, SnakeSetting.Instance.DefaultLength);
        }
        set {
            PlayerPrefs.SetInt(snakeLength_Key, value);
        }
    }
    
    public static int AwardCount {
        get {
            return PlayerPrefs.GetInt(awardBlockCount_Key, 0);
        }
        set {
            PlayerPrefs.SetInt(awardBlockCount_Key, value);
        }
    }
           
    private static int levelMaxLineStart = 30;
    private static int levelMaxLineMax = 80;
    private static int levelMaxLineStep = 5;
    /// <summary>
    /// Example: level 3 gives min(30 + 15, 80) = 45 lines; from level 10 on the cap of 80 applies.
    /// </summary>
    public static int LevelMaxLine {
        get {
            return Mathf.Min(levelMaxLineStart + levelMaxLineStep * CurrentLevel,
                             levelMaxLineMax);
        }
    }

    public static int finishLineOffset = 1;
    /// <summary>
    /// Copied from LevelMaxLine in StartLevel, so CurrentLevel++ in OnFinishLevel does not change
    /// the length of the run already under way.
    /// </summary>
    private int currentLevelMaxLine = 0;

    private bool mIsSnakeDeath;
    private bool mFinishLevel;

    public bool IsLevelFinish {
        get {
            return mFinishLevel;
        }
    }

    /// <summary>
    /// 过关动画时长
    /// </summary>
    public float PassLevelTime = 2;
    public float PassAnimRebackTime = 1.5f;
    /// <summary>
    /// 死亡动画时长
    /// </summary>
    public float SnakeDeathTime = 2;

    /// <summary>
    /// mInProgress gates LateUpdate; mCurDistance is the farthest distance reached in this run.
    /// </summary>
    private bool mInProgress = false;
    private float mCurDistance;

    public void StartLevel() {
        // Raises the game stage only for levels 1 to 3 and never lowers it.
        if (CurrentLevel <= 3 
            && CurrentLevel > GameController.Instance.currentGameStage) {
            GameController.Instance.ChangeGameStage(CurrentLevel);
        }

        Game.Instance.SetGameMode(GameMode.Level);
        GameController.Instance.StartGame(GameState.Running);
        // All end-of-run flags and progress are cleared before any frame of the new run is
        // processed.
        mNeedBackToMainMenu = false;
        mNeedToGameOverMenu = false;
        mIsSnakeDeath = false;
        mFinishLevel = false;
        mInProgress = true;
        mCurDistance = 0;
        currentLevelProgress = 0;

        int currentLevel = CurrentLevel;
        Event_Level curLevelEvent;
        if (IsFirstPlay()) {
            // Storing 1 marks the level as attempted; OnFinishLevel stores 0 again, so the first
            // attempt at each newly reached level is reported as a first play.
            ModifyFirstPlayState(false);
            if (currentLevel <= 50) {
                curLevelEvent = Event_Level.Level_FirstPlay_LV1;
            } else {
                curLevelEvent = Event_Level.Level_FirstPlay_LV2;
            }
        } else {
            if (currentLevel <= 50) {
                curLevelEvent = Event_Level.Level_Play_LV1;
            } else {
                curLevelEvent = Event_Level.Level_Play_LV2;
            }
        }

        string param1 = string.Empty;
        string param2 = string.Empty;

        if (currentLevel <= 50) {
            param1 = currentLevel.ToString();
            param2 = "(1-50)";
        } else {
            param2 = "(50-100+)";
            // Levels of 100 and above are grouped as "100+" in the report.
            param1 = currentLevel >= 100 ? "100+" : currentLevel.ToString();
        }

        currentLevelMaxLine = LevelMaxLine;
        FlurryManager.RecordFlurry(curLevelEvent, param1, param2);
    }

    private bool IsFirstPlay() {
        return PlayerPrefs.GetInt(levelFirstPlay_Key, 0) == 0;
    }

    private void ModifyFirstPlayState(bool state) {
        PlayerPrefs.SetInt(levelFirstPlay_Key, state ? 0 : 1);
    }

    private bool IsFirstWin(int level) {
        // The flag key is the prefix with the level number appended, e.g. "FirstWin_Level7" for
        // level 7.
        return PlayerPrefs.GetInt(levelFirstWinPre_Key + level.ToString(), 0) == 0;
    }

    private void ModifyWinState(int level) {
        PlayerPrefs.SetInt(levelFirstWinPre_Key + level.ToString(), 1);
    }
    private static string levelFirstPlay_Key = "FirstPlay_Level";
    private static string levelFirstWinPre_Key = "FirstWin_Level";

    /// <summary>
    /// Stays true until the first death in level mode, when ChangeFirstPlayLevelModeState stores 1.
    /// </summary>
    private bool IsFirstPlayLevelMode {
        get {
            return PlayerPrefs.GetInt(isFirstPlayLevelMode_Key, 0) == 0;
        }
    }
    private static string isFirstPlayLevelMode_Key = "IsFirstPlayLevelMode";

    private void ChangeFirstPlayLevelModeState() {
        PlayerPrefs.SetInt(isFirstPlayLevelMode_Key, 1);
    }           
    
    /// <summary>
    /// Tweeners are built lazily with auto-kill off, then reused through Restart in later levels.
    /// </summary>
    DG.Tweening.Tweener passLevelTimeScaleTweener;
    DG.Tweening.Tweener passTimeScaleRevertTweener;
    
    DG.Tweening.Tweener snakeDeathTimeScaleTweener;
    DG.Tweening.Tweener deathTimeScaleRevertTweener;
    private float mBackToMainMenuTimer;
    private bool mNeedBackToMainMenu;

    private bool mNeedToGameOverMenu;
    private float mToGameOverMenuTimer;

    private void Update() {
        if (mNeedBackToMainMenu) {
            // Unscaled time is used because the pass tween drives Time.timeScale down to 0.05,
            // which would stretch a scaled timer.
            mBackToMainMenuTimer -= Time.unscaledDeltaTime;
            if (mBackToMainMenuTimer <= 0) {
                mNeedBackToMainMenu = false;
                // The slowdown tween is paused so it does not keep writing Time.timeScale while
                // the revert tween eases it up to 0.8 over 0.7 unscaled seconds.
                passLevelTimeScaleTweener.Pause();

                if (passTimeScaleRevertTweener == null) {
                    passTimeScaleRevertTweener = DOTween.To(() => {
                        return Time.timeScale;
                    }, (x) =>{
                        TimeController.Instance.SetTimeScale(x);
                    }, 0.8f, 0.7f)
                                .SetEase(Ease.InCubic)
                                .SetUpdate(true)
                                .Pause()
                                .SetAutoKill(false)
                                .OnComplete(() => {
                        BackToFinishMenu();
                    });
                }
                // Restart(true) also replays any delay; when the tween completes, its OnComplete
                // opens the finish menu.
                passTimeScaleRevertTweener.Restart(true);
            }
        }

        if (mNeedToGameOverMenu) {
            mToGameOverMenuTimer -= Time.unscaledDeltaTime;
            if (mToGameOverMenuTimer <= 0) {
                mNeedToGameOverMenu = false;
                ToGameOverMenu();

                // The broadcast follows the menu so listeners react after the game-over menu is
                // requested.
                Messenger.Broadcast(MsgType.OnMainSnakeDeathFeatureReback);
                return;
            }
        }
    }

    private void LateUpdate() {
        // Nothing is checked while paused, so a death or finish flagged during a pause is handled
        // once the game runs again.
        if (!mInProgress || Game.Instance.GetGameState() != GameState.Running) {
            return;
        }

        if (mIsSnakeDeath || mFinishLevel) {
            // OnLevelCompleted sets GameOver and clears mInProgress, so it runs once per ending.
            OnLevelCompleted();
        } else {
            UpdateProgress();
        }
    }

    private float currentLevelProgress;
    private void UpdateProgress() {
        float progress = 0.0f;
        // Example: at level 3 this is 46 cell lengths plus the scope distance plus mFixedZ.
        float totalDistance = (currentLevelMaxLine + finishLineOffset) // +1 for offsetting the player to the end of the map.
                          * SpawnSetting.Instance.Cell.length   // Cell: Size of one map block
                          + SpawnSetting.Instance.ScopeFixScreen   // Scope: The initial distance between the player and the map.
                          + Spawner.Instance.mFixedZ;  // FixedZ: Part of the map front of the scope.

        Snake mainSnake = Pool<Snake, SnakeManager>.Instance.MainSnake;

        if (mainSnake == null) {
            Debug.LogError("No Main Snake");
            return;
        }

        float curDistance = mainSnake.Distance;
        
        // Keeps the farthest distance, so the progress never moves backwards.
        if (curDistance < mCurDistance) {
            curDistance = mCurDistance;
        }
        mCurDistance = curDistance;
        // InverseLerp clamps, so progress stays within 0 to 1 even past the finish line.
        progress = Mathf.InverseLerp(0, totalDistance, mCurDistance);
        currentLevelProgress = progress;
        Messenger.Broadcast<float>(MsgType.OnLevelProgressUpdate, progress);
    }

    void OnLevelCompleted() {
        Game.Instance.SetGameState(GameState.GameOver);
        mInProgress = false;

        if (mFinishLevel) {
            OnFinishLevel();
        } else {
            OnUnFinishLevel();
        }

        // GameStatistics listens for this and counts the attempt as a game.
        Messenger.Broadcast(MsgType.OnLevelOver);
    }

    private void OnFinishLevel() {
        // The score, length and award count are saved so that they carry into the next level.
        GameScore = GameController.Instance.Score;
        SnakeScore = Pool<Snake, SnakeManager>.Instance.MainSnake.Score;
        SnakeLength = Pool<Snake, SnakeManager>.Instance.MainSnake.SnakeLength;
        AwardCount = AwardBlockManager.Instance.AwardCount;
        CurrentLevel++;
        ModifyFirstPlayState(true);

        SpawnableManager.Instance.Clear(true);

        Spawner.Instance.enabled = false;

        VibrateController.Instance.HeavyVibrate();
        // CurrentLevel has already been incremented above, so the level just beaten is one less.
        int finishedLevel = CurrentLevel - 1;
        ShowChallengeInfo("Compeleted\nLevel " + finishedLevel.ToString());

        Event_Level passLevelEvent;
        string param1 = string.Empty;
        string param2 = string.Empty;
        if (finishedLevel <= 50) {
            passLevelEvent = Event_Level.Level_Win_LV1;
            param1 = finishedLevel.ToString();
            param2 = "(1-50)";
        } else {
            passLevelEvent = Event_Level.Level_Win_LV2;
            param1 = finishedLevel >= 100 ? "100+" : finishedLevel.ToString();
            param2 = "(51-100+)";
        }

        FlurryManager.RecordFlurry(passLevelEvent, param1, param2);

        if (passLevelTimeScaleTweener == null) {
            // Eases the time scale to 0.05 over 1 second; SetUpdate(true) makes the tween run on
            // unscaled time so it is not slowed by its own effect.
            passLevelTimeScaleTweener = DOTween.To(() => {
                return Time.timeScale;
            }, (x) =>{
                TimeController.Instance.SetTimeScale(x);
            }, 0.05f, 1)
                                        .SetEase(Ease.OutCirc)
                                        .SetUpdate(true)
                                        .Pause()
                                        .SetAutoKill(false);
        }
        passLevelTimeScaleTweener.Restart(true);

        Snake snake = Pool<Snake, SnakeManager>.Instance.MainSnake;
        if (snake != null) {
            snake.PlayPassLevelFace();
        }

        if (snake != null && snake.PlayerInput != null) {
            // Removes the finger-down listener so the player cannot steer during the pass
            // animation.
            snake.PlayerInput.clear();
        }
        Messenger.Broadcast(MsgType.OnPassLevel);

        BG.BGScrollingController.Instance.Light();

        mNeedBackToMainMenu = true;
        // Update counts this down in unscaled seconds before reverting time and opening the finish
        // menu.
        mBackToMainMenuTimer = PassLevelTime;
    }

    void BackToFinishMenu() {
        UIManager.Instance.ShowUIWithEnter(UIInfo.FinishMenuUIRoot, (view, param) => {
            FinishMenuUIRoot finishMenu = view as FinishMenuUIRoot;
            finishMenu.OnContinue += BackToMainMenu;
            finishMenu.needPlayIntersitial = true;
            finishMenu.SetFinishHint(true);
        });
    }

    /// <summary>
    /// mFinishLevel is cleared only by StartLevel and ContinueLevel, so here it still tells whether
    /// the run was passed.
    /// </summary>
    void BackToMainMenu() {
        Messenger.Broadcast(MsgType.OnPassLevelAnimFinish);
        Pool<FinishLine, FinishLineCreator>.Instance.ClearFinishLineList();

        if (GameStatistics.Instance.RateUsCanAppear && mFinishLevel) {
            UIManager.Instance.NeedShowRateUsPage = true;
        }
        UIManager.Instance.ShowUIWithEnter(UIInfo.MainMenuUIRoot);
    }

    private void OnUnFinishLevel() {
        // Zeroing the carried values means the next attempt does not inherit this run's score or
        // length.
        GameScore = 0;
        SnakeScore = 0;
        SnakeLength = 0;
        AwardCount = 0;

        mNeedToGameOverMenu = true;
        mToGameOverMenuTimer = SnakeDeathTime;

        // Recorded on every death, while the branch below runs only on the first death ever in
        // level mode.
        FlurryManager.RecordFlurry(Event_Score.Score_Level_Death, GameController.Instance.Score);

        //// first play death
        if (IsFirstPlayLevelMode) {
            ChangeFirstPlayLevelModeState();
            FlurryManager.RecordFlurry(Event_First.First_Play_Level_Max, CurrentLevel.ToString());
        }
    }

    public void ToGameOverMenu() {
        UIManager.Instance.ShowUIWithEnter(UIInfo.GameOverMenuUIRoot, (view, param) => {
            GameOverMenuUIRoot gameOverMenu = view as GameOverMenuUIRoot;
            gameOverMenu.CompleteInfoGO.SetActive(true);
            // Example: progress 0.004 shows 1%, 0.995 would round up to 100 and is shown as 99%,
            // and exactly 0 hides the text.
            int percent = Mathf.CeilToInt(currentLevelProgress * 100f);
            if (percent >= 100) {
                percent = 99;
            }
            if (percent == 0) {
                gameOverMenu.CompleteInfoGO.SetActive(false);
            } else {
                gameOverMenu.CompleteInfo.text = string.Format("{0}%", percent);
            }
            gameOverMenu.completeProgressBar.value = currentLevelProgress;
        });
    }

    /// <summary>
    /// The flags are reset first; mCurDistance and currentLevelProgress are kept, so the progress
    /// carries on from the farthest point reached.
    /// </summary>
    public void ContinueLevel() {
        mInProgress = true;
        mIsSnakeDeath = false;
        mFinishLevel = false;

        if (!Pool<Snake, SnakeManager>.Instance.HasMainSnake) {
            Debug.Log("can't find snake death info");
            return;
        }

        Pool<Snake, SnakeManager>.Instance.MainSnake.ContinueGame();

        Game.Instance.SetGameState(GameState.Running);
        FlurryManager.RecordFlurry(Event_Score.Score_Level_Revive, GameController.Instance.Score);
    }

    private void ShowChallengeInfo(string dialogInfo) {
        UIFXManager.Instance.ShowCompleteInfo();
    }

    public void OnLevelEnd() {
    }

    public void PlayerDeath() {
        // Only sets a flag; LateUpdate ends the run on the next frame in which the game is
        // running.
        mIsSnakeDeath = true;
    }

    public void FinishLevel() {
        mFinishLevel = true;
    }
}
