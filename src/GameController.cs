/*
 * Coordinates a game session. On Awake it instantiates the manager prefabs, preloads UI pages,
 * reads settings and restores the stored stage. StartGame, ContinueNormalGame, Continue and
 * GameOver move the shared Game state between Ready, Running and GameOver. Update accumulates play
 * timers while the state is Running and opens the game over menu after a delay. Score changes are
 * broadcast through Messenger, score and play-time ranges are reported through FlurryManager, and
 * counters and flags persist in PlayerPrefs.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Video;

public class GameController : SingletonUnity<GameController>
{
    //测试用
    [HideInInspector]
    public bool Invincible;
    /// <summary>
    /// When true, pressing B during a running game adds a body segment to the main snake.
    /// </summary>
    public bool ForTest = false;
    public GameTheme gameTheme;
    [HideInInspector]
    public int CanReviveCount;
    public int currentGameStage;
    [HideInInspector]
    public bool IsUnDeath = true;
    public bool HasAds = true;
    private string mPenguinPathPrefix = "Prefab/Penguin/";
    private string mSausagePathPrefix = "Prefab/Sausage/";
    private int mDefaultCanReviveCount = 1;

    private int mScore;   //游戏当前分数
    private bool mIsEndlessReviveState;    //无尽模式复活状态
    /// <summary>
    /// StartNormalGame is the only place this is reset, but Update adds to it during any Running
    /// state, whatever the mode.
    /// </summary>
    private float mEndlessPlayTime;  //无尽模式游戏总时间
    /// <summary>
    /// ContinueNormalGame sets this to zero, and it only grows while mIsEndlessReviveState is true.
    /// </summary>
    private float mEndlessRevivePlayTime;    //无尽模式复活后游戏时间
    private float mCurrentGamePlayTime; //当前对局游戏时间
    /// <summary>
    /// Holds the GameTime value at the last save, so each save adds only the new interval to the
    /// total.
    /// </summary>
    private float mSavedGameTime; //game time already added to the total play time

    private float firstPlayTimeStep = 10f;//首次游戏时长区间间隔
    private int firstPlayLevelMax = 30;//首次游戏时长区间最大等级

    private float firstPlayTime;//首次游戏时长
    private int firstPlayLevel;//首次游戏时长等级
    private string mGameStage_key = "GameStage";
    /// <summary>
    /// This is the delay, in unscaled seconds, between GameOver and the game over menu opening.
    /// </summary>
    public float SnakeDeathTime = 2f;
    public bool isFakeLodingHided;
    public bool loadAllManager;

    #region public method

    //复活次数
    public static int TotalReviveCount
    {
        // Stored in PlayerPrefs and read as 0 when the key is absent.
        get { return PlayerPrefs.GetInt(mTotalReviveCount_Key, 0); }
        set { PlayerPrefs.SetInt(mTotalReviveCount_Key, value); }
    }

    public void Revive()
    {
        // Increments the persisted total and then broadcasts OnRevive.
        TotalReviveCount++;
        Messenger.Broadcast(MsgType.OnRevive);
    }

    //是否第一次登录游戏
    public static bool IsFirstPlay
    {
        // A stored 0, or no key at all, means first play. The setter writes 0 for true and 1 for
        // false.
        get { return PlayerPrefs.GetInt(mIsFirstPlay_Key, 0) == 0; }
        set
        {
            if (value == true)
            {
                PlayerPrefs.SetInt(mIsFirstPlay_Key, 0);
            }
            else
            {
                PlayerPrefs.SetInt(mIsFirstPlay_Key, 1);
            }
        }
    }
    private static string mTotalReviveCount_Key = "TotalReviveCount";//游戏总复活次数
    private static string mIsFirstPlay_Key = "IsFisrtLoginIn";


    #endregion
    #region getter and setter method

    //获取资源预制体的前缀
    public string PrefabPathPrefix
    {
        get
        {
            // Any theme other than Sausage uses the Penguin prefix.
            switch (gameTheme)
            {
                case GameTheme.Penguin:
                    return mPenguinPathPrefix;
                case GameTheme.Sausage:
                    return mSausagePathPrefix;
                default:
                    return mPenguinPathPrefix;
            }
        }
    }

    public float GameTime
    {
        // Time.time gives scaled seconds since the game started, not time within the current
        // round.
        get { return Time.time; }
    }

    public bool CanRevive
    {
        get { return CanReviveCount >= 1; }
    }

    private int gameStage
    {
        get
        {
            // Reads stage 1 when nothing is stored.
            return PlayerPrefs.GetInt(mGameStage_key, 1);
        }
        set
        {
            PlayerPrefs.SetInt(mGameStage_key, value);
        }
    }

    //游戏分数
    public int Score
    {
        get
        {
            return mScore;
        }
        set
        {
            mScore = value;
            // Every assignment broadcasts, even when the value is unchanged.
            Messenger.Broadcast<int>(MsgType.OnScoreChange, mScore);
        }
    }

    public bool MusicOn { get; set; }

    public bool SoundOn { get; set; }

    public bool VibrateOn { get; set; }

    /// <summary>
    /// 获取当前对局游戏时间
    /// </summary>
    /// <value>The current game play time.</value>
    public float CurrentGamePlayTime
    {
        get { return mCurrentGamePlayTime; }
    }
    #endregion

    private string mNumberOfGameCount = "NumberOfGameCount_";
    public int NumberOfGameCount
    {
        get { return PlayerPrefs.GetInt(mNumberOfGameCount, 0); }
        set { PlayerPrefs.SetInt(mNumberOfGameCount, value); }
    }


    private string mFirstPlayEndless_Key = "FirstPlay_Endless";
    private bool IsFirstPlayEndless
    {
        // Reads 0 until ChangeFirstPlayEndlessState writes 1.
        get { return 0 == PlayerPrefs.GetInt(mFirstPlayEndless_Key, 0); }
    }

    private void ChangeFirstPlayEndlessState()
    {
        PlayerPrefs.SetInt(mFirstPlayEndless_Key, 1);
    }

    protected override void Awake()
    {
        base.Awake();
        isFakeLodingHided = false;
        // The state is set to Ready first. The manager prefabs are then instantiated as children
        // of this object, followed by the theme-specific "Independent" prefab, whose path depends
        // on gameTheme.
        Singleton<Game>.Instance.SetGameState(GameState.Ready);
        LoadPrefab("Prefab/GameReference");
        LoadPrefab("Prefab/Setting");
        LoadPrefab("Prefab/Creator");
        LoadPrefab("Prefab/Manager");
        LoadPrefab("Prefab/AdsController");

        LoadPrefab(PrefabPathPrefix + "Independent");
        // Initialises DOTween with recycling and safe mode on, and reserves capacity for 500
        // tweens and 300 sequences.
        DG.Tweening.DOTween.Init(true, true).SetCapacity(500, 300);
        // UI pages are preloaded only after the manager prefabs exist.
        LoadAllUIPage();

        InitSetting();


        currentGameStage = gameStage;

        // Set as the last step of Awake, after managers, UI pages, settings and stage are in
        // place.
        loadAllManager = true;
    }

    void LoadPrefab(string path)
    {
        GameObject prefab = (Resources.Load(path)) as GameObject;
        // A missing resource logs an error and is skipped, so Awake continues with the remaining
        // prefabs.
        if (prefab == null)
        {
            UnityEngine.Debug.LogError("load prefab error; path : " + path);
            return;
        }
        GameObject instance = Instantiate(prefab);
        if (instance != null)
        {
            instance.transform.SetParent(this.transform);
        }
    }

    /// <summary>
    /// 加载所有界面，以免进入每个界面卡顿
    /// </summary>
    void LoadAllUIPage()
    {
        PreloadUIPage(UIInfo.SkinMenuUIRoot, true);
        PreloadUIPage(UIInfo.ChallengeMenuUIRoot, true);
    }

    void PreloadUIPage(UIData data, bool withEnter = false)
    {
        if (withEnter)
        {
            // The page is shown and then closed right away, so its objects exist before the first
            // real visit.
            SingletonUnity<UIManager>.Instance.ShowUIWithEnter(data);
        }
        else
        {
            SingletonUnity<UIManager>.Instance.ShowUI(data);
        }
        SingletonUnity<UIManager>.Instance.CloseUI(data);
    }

    private void InitSetting()
    {
        MusicOn = Singleton<UserLocalData>.Instance.GetSetting(UserLocalDataType.MusicOn);
        SoundOn = Singleton<UserLocalData>.Instance.GetSetting(UserLocalDataType.SoundOn);
        // The ShakeOn setting supplies VibrateOn.
        VibrateOn = Singleton<UserLocalData>.Instance.GetSetting(UserLocalDataType.ShakeOn);
    }

    //开始游戏
    public void StartGame(GameState gameState = GameState.Running)
    {
        //MainSnake开始接受输入
        Pool<Snake, SnakeManager>.Instance.MainSnake.AddInput();

        //通知所有的生成器开始生成
        mCurrentGamePlayTime = 0f;
        // Score is reset to 0 and broadcast. In Level mode it is overwritten after OnLoadGame with
        // LevelManager.GameScore, so listeners see two changes.
        Score = 0;
        SingletonUnity<Spawner>.Instance.enabled = true;
        // Each new round gets one revive again.
        CanReviveCount = mDefaultCanReviveCount;
        Messenger.Broadcast(MsgType.OnLoadGame);
        if (Singleton<Game>.Instance.GetGameMode() == GameMode.Level)
        {
            SingletonUnity<GameController>.Instance.Score = LevelManager.GameScore;
            Pool<Snake, SnakeManager>.Instance.MainSnake.Score = LevelManager.SnakeScore;
            SingletonUnity<AwardBlockManager>.Instance.AwardCount = LevelManager.AwardCount;
            // Each Level-mode start advances the level scene ID by one.
            SingletonUnity<SceneManager>.Instance.LevelModeSceneID++;
        }
        // The state is set last, so the Update timers only start counting once setup is done.
        Singleton<Game>.Instance.SetGameState(gameState);
        SingletonUnity<Audio.AudioManager>.Instance.FadeIn(1f);
    }

    //开始游戏
    public void StartNormalGame()
    {
        Singleton<Game>.Instance.SetGameMode(GameMode.Normal);
        // Clears the revive flag and the endless timer before the shared StartGame setup.
        mIsEndlessReviveState = false;
        // 重置游戏时间
        mEndlessPlayTime = 0f;
        StartGame();
    }

    public void Update()
    {
        // The timers use scaled deltaTime and stop whenever the state is not Running.
        if (Singleton<Game>.Instance.GetGameState() == GameState.Running)
        {
            mCurrentGamePlayTime += Time.deltaTime;
            mEndlessPlayTime += Time.deltaTime;
            if (mIsEndlessReviveState)
            {
                mEndlessRevivePlayTime += Time.deltaTime;
            }
        }

        if (mNeedToGameOverMenu)
        {
            // Unscaled time lets this delay run even when the time scale has been set to 0.
            mToGameOverMenuTimer -= Time.unscaledDeltaTime;
            if (mToGameOverMenuTimer <= 0f)
            {
                // The flag is cleared first, so the broadcast and the menu happen only once per
                // GameOver.
                mNeedToGameOverMenu = false;
                Messenger.Broadcast(MsgType.OnMainSnakeDeathFeatureReback);
                ToGameOverMenu();
            }
        }
        //测试用
        if (SingletonUnity<GameController>.Instance.ForTest)
        {
            if (Singleton<Game>.Instance.GetGameState() == GameState.Running)
            {
                //添加身体
                if (!Input.GetKeyDown(KeyCode.F) && Input.GetKeyDown(KeyCode.B))
                {
                    // B without F adds a body segment, but only to a living main snake.
                    Snake _snake = Pool<Snake, SnakeManager>.Instance.MainSnake;
                    if (_snake != null && !_snake.IsDeath)
                    {
                        _snake.AddBody();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameOver()
    {
        // Sets GameOver and notifies listeners before any analytics are recorded.
        Singleton<Game>.Instance.SetGameState(GameState.GameOver);
        Messenger.Broadcast(MsgType.OnGameOver);

        //flurry 记录分数并计时
        int score = mScore;
        // The score is always reported under the Endless death event, whatever the game mode.
        FlurryManager.RecordFlurry(Event_Score.Score_Endless_Death, score);

        //游戏时长
        float gametimer = 0;
        Event_Time event_time;
        // After a revive, the reported time counts only from the revive, not from the start of the
        // round.
        if (mIsEndlessReviveState)
        {
            gametimer = mEndlessRevivePlayTime;
            event_time = Event_Time.Time_Endless_Revive;
        }
        else
        {
            gametimer = mEndlessPlayTime;
            event_time = Event_Time.Time_Endless;
        }

        int differ = 10;
        // Time is cut into 10-second ranges. For example, 137.4 s gives 13, which is "130-139 s".
        // At 490 s or more the value is "490+ s".
        int currentGameTime = (int)(gametimer / differ);
        int level = 49;
        string value = string.Empty;
        if (currentGameTime < level)
        {
            value = string.Format("{0}-{1} s", currentGameTime * differ, (currentGameTime + 1) * differ - 1);
        }
        else
        {
            value = string.Format("{0}+ s", level * differ);
        }
        FlurryManager.RecordFlurry(event_time, value);

        //玩家第一次玩无尽模式
        if (IsFirstPlayEndless)
        {
            //游戏时长
            ChangeFirstPlayEndlessState();
            // The first endless game is capped at 30 ranges, so 300 s or more is "300+ s". The
            // flag is written before this event is sent.
            level = 30;
            if (currentGameTime < level)
            {
                value = string.Format("{0}-{1} s", currentGameTime * differ, (currentGameTime + 1) * differ - 1);
            }
            else
            {
                value = string.Format("{0}+ s", level * differ);
            }
            FlurryManager.RecordFlurry(Event_First.First_Play_Endless_Time, value);
        }

        //避免出现文字先显示，等待1秒后，结束画面才显示，UGUI可以按照文字间隔显示
        mNeedToGameOverMenu = true;
        // Update counts this timer down and then opens the game over menu.
        mToGameOverMenuTimer = SnakeDeathTime;

        //以免在游戏界面没关闭时，进入结束界面影响交互
        Messenger.Broadcast(MsgType.CloseGameMenuUI);
    }

    bool mNeedToGameOverMenu;
    float mToGameOverMenuTimer;
    public void ToGameOverMenu()
    {
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.GameOverMenuUIRoot);
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ContinueNormalGame()
    {
        // Without a main snake nothing happens, and no state, timer or analytics change.
        if (!Pool<Snake, SnakeManager>.Instance.HasMainSnake)
            return;

        Pool<Snake, SnakeManager>.Instance.MainSnake.ContinueGame();
        Singleton<Game>.Instance.SetGameState(GameState.Running);
        // Starts revive timing from zero and restores normal time scale before recording the score
        // at the revive.
        mIsEndlessReviveState = true;
        mEndlessRevivePlayTime = 0;
        SingletonUnity<TimeController>.Instance.SetTimeScale(1f);

        FlurryManager.RecordFlurry(Event_Score.Score_Endless_Revive, SingletonUnity<GameController>.Instance.Score);
    }

    /// <summary>
    /// 创建玩家
    /// </summary>
    public void CreatePlayer()
    {
        Snake snake = Pool<Snake, SnakeManager>.Instance.CreateSnake();
        Pool<Snake, SnakeManager>.Instance.Register(snake, true);
    }

    /// <summary>
    /// 创建主角
    /// </summary>
    public void CreateMainPlayer()
    {
        // Creates a snake only when the pool has no main snake, so repeated calls do not add more
        // players.
        if (!Pool<Snake, SnakeManager>.Instance.HasMainSnake)
        {
            CreatePlayer();
        }
    }

    /// <summary>
    /// 重置游戏状态
    /// </summary>
    private void _ResetGame()
    {
        // Broadcasts a score of 0 and returns the state to Ready.
        Score = 0;
        Singleton<Game>.Instance.SetGameState(GameState.Ready);
    }

    /// <summary>
    /// 游戏重置，清空生成物
    /// </summary>
    public void ResetGame()
    {

        // Clears time scale, spawnables, snakes, effects, finish lines, sausage features and
        // effect models. It then broadcasts OnResetGame and resets score and state. Finally it
        // refills the body, wall and food pools and creates the main player.
        SingletonUnity<TimeController>.Instance.Reset();
        SingletonUnity<SpawnableManager>.Instance.Clear(false);
        Pool<Snake, SnakeManager>.Instance.Clear();
        SingletonUnity<FXManager>.Instance.Clear();
        Pool<FinishLine, FinishLineCreator>.Instance.ClearFinishLineList();
        Pools<SausageFeature, SausageFeatureCreator>.Instance.ClearFeature();//清空香肠特效
        SingletonUnity<BaseFXModelManager>.Instance.Clear();
        //每次游戏重置，触发
        Messenger.Broadcast(MsgType.OnResetGame);
        _ResetGame();
        Pools<SnakeBody, SnakeBodyCreator>.Instance.SupplementPool();
        Pools<SnakeBody, SnakeBodyCreator>.Instance.AddSkinToRemainList();
        Pools<Wall, WallCreator>.Instance.SupplementPool();
        Pools<Wall, WallCreator>.Instance.AddSceneToRemainList();
        Pools<Food, FoodCreator>.Instance.SupplementPool();
        Pools<Food, FoodCreator>.Instance.AddSkinToRemainList();

        SingletonUnity<GameController>.Instance.CreateMainPlayer();

        // Roughly 30% of resets unload unused assets and force a garbage collection.
        if (UnityEngine.Random.Range(0f, 1f) <= 0.3f)
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }

    void OnApplicationQuit()
    {
        SaveDataToAndroid();
    }

    public void OnApplicationFocus(bool isFocus)
    {
        // Saving when focus is lost covers cases where OnApplicationQuit does not run.
        if (!isFocus)
        {
            SaveDataToAndroid();
        }
    }

    void SaveDataToAndroid()
    {


        // Records the name of the current UI interface as the exit page.
        Platform.SaveGameExitPage(SingletonUnity<UIManager>.Instance.CurrentInterface.ToString());
        // GameTime is Time.time since startup, so each save adds only the time since the last
        // save to the running total; minutes are floored.
        int current = (int)(GameTime / 60);
        // For example, saves at GameTime 120 s and then 300 s add 120 s and then 180 s to the
        // total.
        SingletonUnity<GameStatistics>.Instance.TotalGamePlayTime += GameTime - mSavedGameTime;
        mSavedGameTime = GameTime;
        float totalPlayTime = SingletonUnity<GameStatistics>.Instance.TotalGamePlayTime;
        int total = (int)(totalPlayTime / 60);
        Platform.SaveGamePlayTime(current, total);
    }
    /// <summary>
    /// 继续游戏
    /// </summary>
    public void Continue()
    {
        // Spends one revive and records it through Revive. Each mode's branch resumes play, closes
        // the game over menu and opens the matching game menu in the close callback.
        GameController.Instance.CanReviveCount -= 1;
        GameController.Instance.Revive();
        SingletonUnity<Audio.AudioManager>.Instance.FadeIn(1.0f);
        switch (Singleton<Game>.Instance.GetGameMode())
        {
            case GameMode.Challenge:
                ChallengeManager.Instance.ContinueChallenge();
                UIManager.Instance.CloseUI(UIInfo.GameOverMenuUIRoot, () =>
                {
                    UIManager.Instance.ShowUIWithEnter(UIInfo.ChallengeGameMenuUIRoot);
                });
                break;
            case GameMode.Level:
                LevelManager.Instance.ContinueLevel();
                UIManager.Instance.CloseUI(UIInfo.GameOverMenuUIRoot, () =>
                {
                    UIManager.Instance.ShowUIWithEnter(UIInfo.GameMenuUIRoot);
                });

                break;
            case GameMode.Normal:
                GameController.Instance.ContinueNormalGame();
                UIManager.Instance.CloseUI(UIInfo.GameOverMenuUIRoot, () =>
                {
                    UIManager.Instance.ShowUIWithEnter(UIInfo.GameMenuUIRoot);
                });
                break;
            // Other modes only get the revive bookkeeping and the broadcast below.
            default:
                break;
        }

        // Among other listeners, SausageFeatureCreator clears its active effects on this message.
        Messenger.Broadcast(MsgType.OnGameContinue);
    }

    public void ChangeGameStage(int value)
    {
        // PlayerPrefs is written only when the stage actually changes.
        if (currentGameStage != value)
        {
            currentGameStage = value;
            gameStage = value;
        }
    }

    private void HideFakeLoading()
    {
        if (!isFakeLodingHided)
        {
            Platform.HideFakeLoading();
            // The flag flips 0.1 s later through Invoke by method name, so calls inside that
            // window reach Platform again.
            Invoke("ChangeHideFakeLoadingState", 0.1f);
        }
    }

    private void ChangeHideFakeLoadingState()
    {
        isFakeLodingHided = true;
    }
}
