/*
 * Runs one challenge, from start to result screen, for the ChallengeGoal_Base assigned to goal.
 * StartChallenge primes the goal and loads the endless-mode scene. Each LateUpdate while the game
 * is Running advances the goal and, once it completes or PlayerDeath has been reported, turns the
 * result into a win sequence or one of two failure paths. The failure paths wait on unscaled
 * timers in Update before opening the game-over or challenge menu, and ContinueChallenge resumes
 * play after a revive. GoalInfo mirrors the goal's progress text, while the finished count and
 * notice flag live in PlayerPrefs.
 */
using UnityEngine;

public class ChallengeManager : SingletonUnity<ChallengeManager>
{
    [HideInInspector]
    public string GoalInfo;

    public ChallengeGoal_Base goal;
    //挑战到第几关了
    public int CurrentLevel
    {
        get
        {
            if (goal != null)
            {
                // Returns -1 when no goal is set; the value feeds the analytics events and the
                // saved per-challenge win state.
                return goal.ID;
            }
            return -1;
        }
    }
    //完成的次数
    public static int FinishChallengeCount
    {
        get
        {
            // Stored in PlayerPrefs, so the count persists across sessions; ChallengeCompleted
            // raises it only on a challenge's first win.
            return PlayerPrefs.GetInt(mFinishChallengeCount_Key, 0);
        }
        set
        {
            PlayerPrefs.SetInt(mFinishChallengeCount_Key, value);
        }
    }

    //挑战的总数
    public static int ChallengeCount;

    //蛇死时 动画的时间。
    public float SnakeDeathTime = 2f;
    /// <summary>
    /// Counts down from SnakeDeathTime in Update for whichever failure path is pending.
    /// </summary>
    private float DeathAnimTimer = 0f;

    //蛇碰撞会死亡的动画显示
    private bool NeedToGameOverMenu = false;

    //蛇碰撞不会死亡的动画显示  准备切到 挑战 主菜单
    private bool NeedToChallengeMenu = false;
    /// <summary>
    /// Second stage of the challenge-menu path: after the death timer runs out, waitTime adds one
    /// more second before the menu opens.
    /// </summary>
    private bool WaitOpenChallengeMenu = false;
    private float waitTime = 0f;

    private bool mIsChallenge = false;
    private bool mIsSnakeDeath = false;

    #region 解决 挑战的 Notice 问题
    //当打过一次关后，第一次打开挑战菜单，需要提示，记标志为false,
    static string mFinishChallengeCount_Key = "FinishChallengeCount";
    static string mNeedNotice_Key = "ChallengeNeedNotice_Key";

    public bool NeedNotice()
    {
        // True only when SetNotice has stored 1 and not every challenge has been won yet; for
        // example, 3 of 5 won with the flag set shows the notice, while 5 of 5 does not.
        return PlayerPrefs.GetInt(mNeedNotice_Key, 0) == 1 && FinishChallengeCount < ChallengeCount;
    }

    //设置为true 后，再开挑战 完成第一次后 ,会改为false
    public void SetNotice()
    {
        PlayerPrefs.SetInt(mNeedNotice_Key, 1);
    }

    public void CancelNotice()
    {
        PlayerPrefs.SetInt(mNeedNotice_Key, 0);
    }
    #endregion


    //挑战开始  开始计数。
    public void StartChallenge()
    {
        // Clears every flag left over from a previous run so stale death or menu timers cannot
        // fire.
        mIsChallenge = true;
        mIsSnakeDeath = false;
        NeedToGameOverMenu = false;
        NeedToChallengeMenu = false;
        WaitOpenChallengeMenu = false;
        Singleton<Game>.Instance.SetGameMode(GameMode.Challenge);
        goal.ChallengeStart();
        // The handler is removed in StopChallenge and added again in ContinueChallenge, keeping a
        // single subscription; the direct call fills GoalInfo before the first progress event.
        goal.OnGoalProgress += OnGoalProgress;
        OnGoalProgress();

        SingletonUnity<SceneManager>.Instance.ChangeScene(SingletonUnity<SceneManager>.Instance.EndlessModeSceneID);
        goal.PatchAfterCreateSnake();
        Messenger.Broadcast(MsgType.OnChallengeStart);

        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.ChallengeConfirmDialog);

        FlurryManager.RecordFlurry(Event_Challenge.Challenge_Play, CurrentLevel.ToString());
    }

    void Update()
    {
        if (NeedToGameOverMenu)
        {
            // Unscaled time keeps these countdowns running even when the game's time scale is
            // slowed or stopped.
            DeathAnimTimer -= Time.unscaledDeltaTime;
            if (DeathAnimTimer <= 0)
            {
                NeedToGameOverMenu = false;
                QuitAfterFailureToGameoverMenu();
                //只要死亡，开始的速度都会恢复。
                if (!goal.DeathIsSuccess && !goal.NotSlowWhenFailure)
                {
                    // The challenge-menu path below sends the same broadcast, so both failure
                    // paths send it unless the goal has DeathIsSuccess or NotSlowWhenFailure set.
                    Messenger.Broadcast(MsgType.OnMainSnakeDeathFeatureReback);
                }
            }
        }

        if (NeedToChallengeMenu)
        {
            DeathAnimTimer -= Time.unscaledDeltaTime;
            if (DeathAnimTimer <= 0)
            {
                NeedToChallengeMenu = false;

                // With either flag set the menu opens right away; otherwise it waits one more
                // second, so a SnakeDeathTime of 2 gives about 3 seconds before the menu appears.
                if (goal.DeathIsSuccess || goal.NotSlowWhenFailure)
                {
                    QuitAfterFailureToChallengeMenu();
                }
                else
                {
                    Messenger.Broadcast(MsgType.OnMainSnakeDeathFeatureReback);
                    //等待比赛失败弹出层消失 展示 挑战菜单
                    WaitOpenChallengeMenu = true;
                    waitTime = 1f;
                }

            }
        }

        if (WaitOpenChallengeMenu)
        {
            waitTime -= Time.unscaledDeltaTime;
            if (waitTime <= 0)
            {
                WaitOpenChallengeMenu = false;
                QuitAfterFailureToChallengeMenu();
            }
        }
    }


	void LateUpdate()
	{       
        // Goal updates stop while the game is not Running or after ChallengeCompleted clears
        // mIsChallenge, so each run's result is handled once.
        if (!mIsChallenge || Singleton<Game>.Instance.GetGameState() != GameState.Running)
        {
            return;
        }
        goal.ChallengeUpdate();
        // PlayerDeath forces an ending even if the goal has not finished; the goal's success test
        // still decides the result.
        if (mIsSnakeDeath || goal.CheckIfChallengeCompleted())
        {
            bool result = goal.CheckIfChallengeSuccessfull();
            goal.ChallengeCompleted(result);
            ChallengeCompleted(result);
        }
	}



    //挑战结束
    void ChallengeCompleted(bool result)
    {
        mIsChallenge = false;
        string info = string.Empty;
        if (result)
        {
            // Only the first win of a level sets its saved state, records the first-win event and
            // raises FinishChallengeCount.
            bool oldResult = Singleton<UserLocalData>.Instance.GetChallengeState(CurrentLevel);
            if (!oldResult)
            {
                Singleton<UserLocalData>.Instance.SetChallengeState(CurrentLevel, true);
                FlurryManager.RecordFlurry(Event_Challenge.Challenge_FirstWin, CurrentLevel.ToString());

                FinishChallengeCount++;

            }
            // Clearing spawnables and disabling the spawner freeze the field while the success
            // dialog stays up with no auto-close.
            SingletonUnity<SpawnableManager>.Instance.Clear(true);
            SingletonUnity<Spawner>.Instance.enabled = false;

            SingletonUnity<VibrateController>.Instance.HeavyVibrate();

            FlurryManager.RecordFlurry(Event_Challenge.Challenge_Win, CurrentLevel.ToString());

            info = "challenge\nsuccess";
            ShowChallengeInfo(info, -1f);
            // Invoke runs on scaled time, so this 2-second delay before the finish menu stretches
            // when the time scale is below 1.
            Invoke("QuitAfterSuccess", 2f);
        }
        else
        {
            info = "challenge\nfailure";
            /// 没有死亡直接结束  继续挑战也显示挑战菜单。

            //值为死亡可以继续.因为继续一直 表示不存在 而 挑战模式中不存在的 值。
            if (goal.CanContinue && SingletonUnity<GameController>.Instance.CanRevive && SingletonUnity<Ads.AdsController>.Instance.IsVideoAdsOK())
            {
                // Revive path, taken only when the goal, the game controller and a ready video ad
                // all allow it; Update later opens the game-over menu, from which
                // ContinueChallenge can resume.
                NeedToGameOverMenu = true;
                DeathAnimTimer = SnakeDeathTime;
                // For goals with either flag set, play stops at once and a Time Run Out message
                // closes itself after 2 seconds.
                if (goal.DeathIsSuccess || goal.NotSlowWhenFailure)
                {
                    SingletonUnity<SpawnableManager>.Instance.Clear(true);
                    Singleton<Game>.Instance.SetGameState(GameState.GameOver);
                    ShowChallengeInfo("Time Run Out", 2f);
                }

            }
            else
            {
                NeedToChallengeMenu = true;
                DeathAnimTimer = SnakeDeathTime;
                if (goal.DeathIsSuccess || goal.NotSlowWhenFailure)
                {
                    ShowChallengeInfo("Time Run Out", -1f);
                }
                else
                {
                    ShowChallengeInfo(info, -1f);
                }
            }
        }

        // Sent on every ending, win or loss, before any of the delayed menus appear.
        Messenger.Broadcast(MsgType.OnChallengeOver);
    }

    private void OnGoalProgress()
    {
        // Cached so the UI can read the text when the OnGoalInfoUpdate broadcast arrives.
        GoalInfo = goal.GetProgressionText();
        Messenger.Broadcast(MsgType.OnGoalInfoUpdate);
    }

    public void StopChallenge()
    {
        // Undoes the subscriptions made in StartChallenge or ContinueChallenge and lets the goal
        // revert what its start changed.
        goal.ChallengeEnd();
        goal.OnGoalProgress -= OnGoalProgress;

        Messenger.Broadcast(MsgType.OnChallengeEnd);
    }

    /// <summary>
    /// 如果是蛇死的情况 调用
    /// </summary>
    public void ContinueChallenge()
    {
        // Used after a revive from the game-over menu; StopChallenge has already run on that path,
        // so the goal is re-armed and re-subscribed here.
        mIsChallenge = true;
        goal.ChallengeContinue();
        goal.OnGoalProgress += OnGoalProgress;
        OnGoalProgress();

        if (mIsSnakeDeath)
        {
            // Without a main snake it logs and returns before clearing mIsSnakeDeath or setting
            // the game back to Running.
            if (!Pool<Snake, SnakeManager>.Instance.HasMainSnake)
            {
                UnityEngine.Debug.LogError("can't find snake death info");
                return;
            }
            Pool<Snake, SnakeManager>.Instance.MainSnake.ContinueGame();
        }
        mIsSnakeDeath = false;

        Singleton<Game>.Instance.SetGameState(GameState.Running);
    }

    //必须发生了碰撞并和挑战模式中会死的  才可以
    public void PlayerDeath()
    {
        mIsSnakeDeath = true;
    }

    void QuitAfterFailureToChallengeMenu()
    {
        Singleton<Game>.Instance.SetGameState(GameState.GameOver);

        SingletonUnity<TimeController>.Instance.Reset();
        SingletonUnity<ChallengeManager>.Instance.StopChallenge();

        //这个时候 返回到  挑战主 菜单 UI 依次往后推，
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.FinishMenuUIRoot, (view, param) =>
        {
            // This callback runs once the finish menu view exists, wiring its continue action to
            // reopen the challenge menu with the confirm dialog.
            FinishMenuUIRoot finishMenuUIRoot = view as FinishMenuUIRoot;
            //要取消到菜单后 立即 触发 挑战菜单。
            finishMenuUIRoot.OnContinue += ShowChallengeMenu;
            finishMenuUIRoot.needPlayIntersitial = true;
            finishMenuUIRoot.SetFinishHint(false);
        });
    }

    void ShowChallengeMenu()
    {
        SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.ChallengeInfoDialog);
        //展示  挑战主菜单。
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.ChallengeMenuUIRoot, (view, param) =>
        {
            ChallengeMenuUIRoot challengeMenuUIRoot = view as ChallengeMenuUIRoot;
            challengeMenuUIRoot.needShowChallengeConfirm = true;
        });
    }

    void QuitAfterFailureToGameoverMenu()
    {
        Singleton<Game>.Instance.SetGameState(GameState.GameOver);
        SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.ChallengeInfoDialog);
        SingletonUnity<ChallengeManager>.Instance.StopChallenge();

        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.GameOverMenuUIRoot, (view, param) =>
        {
            GameOverMenuUIRoot gameoverMenu = view as GameOverMenuUIRoot;

            gameoverMenu.challengeInfoGO.SetActive(true);

            gameoverMenu.challengeInfo.text = goal.GetProgressionText();

            gameoverMenu.CompleteInfoGO.SetActive(true);

            // The percentage is rounded up and then capped at 99 so a failure never reads 100%:
            // 0.995 gives 100 and then 99, 0.001 gives 1, and exactly 0 hides the label.
            int complete = Mathf.CeilToInt(goal.GetCompleted() * 100f);

            if (complete >= 100) complete = 99;

            if (complete == 0)
            {
                gameoverMenu.CompleteInfoGO.SetActive(false);
            }
            else
            {
                gameoverMenu.CompleteInfo.text = string.Format("{0}%", complete);
            }

            // The bar gets the raw fraction, without the cap.
            gameoverMenu.completeProgressBar.value = goal.GetCompleted();
        });
    }

    void QuitAfterSuccess()
    {
        //set game state wait to a new challenge.
        Singleton<Game>.Instance.SetGameState(GameState.GameOver);

        SingletonUnity<ChallengeManager>.Instance.StopChallenge();
        // The rate-us page and the interstitial are mutually exclusive, so only one is queued for
        // the finish menu.
        bool needShowIntersitial = false;
        //弹出 win 菜单 
        if (SingletonUnity<GameStatistics>.Instance.RateUsCanAppear)
        {
            SingletonUnity<UIManager>.Instance.NeedShowRateUsPage = true;
        }
        else
        {
            needShowIntersitial = true;
        }
       
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.FinishMenuUIRoot, (view, param) =>
        {
            FinishMenuUIRoot finishMenuUIRoot = view as FinishMenuUIRoot;
            //要取消到菜单后 立即 触发 挑战菜单。
            finishMenuUIRoot.OnContinue += ShowMainMenu;
            finishMenuUIRoot.needPlayIntersitial = needShowIntersitial;
            finishMenuUIRoot.SetFinishHint(true);
        });
    }

    public void ShowMainMenu()
    {
        SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.ChallengeInfoDialog);
        //展示  挑战主菜单。
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.ChallengeMenuUIRoot);
    }

    void ShowChallengeInfo(string dialogInfo, float closeTime = 2f)
    {
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.ChallengeInfoDialog, (view, context) =>
        {
            // The message text arrives as the context argument passed after the callback.
            ChallengeInfoDialog ChallengeInfoDlg = view as ChallengeInfoDialog;

            if (ChallengeInfoDlg == null)
            {
                Debug.LogWarning("can't translate view to ChallengeInfoDialog");
                return;
            }

            ChallengeInfoDlg.SetChallengeInfo(context as string);
            //close time负数不开启 
            ChallengeInfoDlg.SetAutoCloseTime(closeTime);

            ChallengeInfoDlg.CompletedInfoLabel.gameObject.SetActive(true);
            ChallengeInfoDlg.CompletedInfoLabel.text = goal.GetProgressionText();
        }, dialogInfo);
    }
}
