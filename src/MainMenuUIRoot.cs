/*
 * Holds the views and helpers of a menu-driven game: a self-closing level banner, a scale punch
 * played on enable, aspect-ratio scalers, quit and rate popups, a startup hook that shows the main
 * menu, a widget anchor helper, and the main menu itself. MainMenuUIRoot runs most of its
 * behaviour from Update: notice badge shakes on random timers, a ping-pong hand slider, a delayed
 * StartGame after a press, and then deferred popups (rate-us, gained skins), shown at most one per
 * frame. Mode buttons and the mode toggle set mIsLevelMode and call ChangeGameMode, which picks
 * the scene and snake length and stores the mode StartGame later reads. Setting toggles write to
 * UserLocalData and copy the value into GameController.
 */
using UnityEngine;
using DG.Tweening;
using Prime31;

/// <summary>
/// Replays its tweens on each entry and closes itself after a countdown measured in unscaled time,
/// so it still closes while Time.timeScale is zero.
/// </summary>
public class PassLevelInfo : BaseView {
    public TweenAlpha[] alphaTweener;
    public TweenScale[] scaleTweener;
    public TweenRotation[] rotateTweener;

    /// <summary>
    /// Awake applies this to every tweener in the three arrays, so they all run for the same
    /// length.
    /// </summary>
    public float duration = 0.5f;

    public UILabel infoLbl;

    /// <summary>
    /// Set on entry; Update counts mCloseTimer down while this is true and clears it just before
    /// closing, so CloseUI runs once per entry.
    /// </summary>
    bool mNeedToClose;
    float mCloseTimer;

    void Awake() {
        for (int i = 0; i < alphaTweener.Length; i++) {
            alphaTweener[i].duration = duration;
        }

        for (int i = 0; i < scaleTweener.Length; i++) {
            scaleTweener[i].duration = duration;
        }

        for (int i = 0; i < rotateTweener.Length; i++) {
            rotateTweener[i].duration = duration;
        }
    }

    /// <summary>
    /// The countdown is reset to 3 seconds here, so a SetAutoCloseOption call only takes effect if
    /// it comes after OnEnter.
    /// </summary>
    public override void OnEnter(object parm, System.Action enterFinish = null) {
        mNeedToClose = true;
        mCloseTimer = 3f;

        base.OnEnter(parm, enterFinish);

        Play();
    }

    void Update() {
        if (mNeedToClose) {
            mCloseTimer -= Time.unscaledDeltaTime;
            if (mCloseTimer <= 0) {
                mNeedToClose = false;
                CloseUI((System.Action)null);
            }
        }
    }

    /// <summary>
    /// Empty and without a base call, so the back action does nothing while this banner is up.
    /// </summary>
    public override void Back(object parm = null, System.Action closeFinish = null) {
    }

    /// <summary>
    /// Each tweener is reset to its start before playing, so a repeated entry replays the whole
    /// animation instead of resuming from its end.
    /// </summary>
    void Play() {
        for (int i = 0; i < alphaTweener.Length; i++) {
            alphaTweener[i].ResetToBeginning();
            alphaTweener[i].Play();
        }

        for (int i = 0; i < scaleTweener.Length; i++) {
            scaleTweener[i].ResetToBeginning();
            scaleTweener[i].Play();
        }

        for (int i = 0; i < rotateTweener.Length; i++) {
            rotateTweener[i].ResetToBeginning();
            rotateTweener[i].Play();
        }
    }

    /// <summary>
    /// Replaces the remaining time only; it does not set mNeedToClose, so it matters only while a
    /// countdown is running.
    /// </summary>
    public void SetAutoCloseOption(float closeTime) {
        mCloseTimer = closeTime;
    }

    /// <summary>
    /// Replays the animations and schedules itself again with Invoke, repeating every two seconds.
    /// </summary>
    public void Test() {
        Play();
        Invoke("Test", 2);
    }
}

/// <summary>
/// On each enable, scales the object up to maxScale, down to minScale, then back to normalScale.
/// </summary>
public class OpenShakePage : MonoBehaviour {

    public Vector3 normalScale = Vector3.one;
    public Vector3 maxScale = Vector3.one * 1.1f;
    public Vector3 minScale = Vector3.one * 0.85f;

    Sequence shakeSeq;

    /// <summary>
    /// Built once with auto-kill off so it survives completion and can be restarted on every
    /// enable; paused at once so it does not run at creation. Total length is 0.1 + 0.14 + 0.1 =
    /// 0.34 seconds.
    /// </summary>
    void Awake() {
        shakeSeq = DOTween.Sequence()
                    .Append(transform.DOScale(maxScale, 0.1f))
                    .Append(transform.DOScale(minScale, 0.14f))
                    .Append(transform.DOScale(normalScale, 0.1f));

        shakeSeq.SetAutoKill(false);
        shakeSeq.Pause();
    }

    void OnEnable() {
        // Scale is reset first, so a disable in the middle of the punch does not leave an
        // intermediate size before the restart.
        transform.localScale = normalScale;
        shakeSeq.Restart(true);
    }

    /// <summary>
    /// Pausing keeps the sequence alive for the next enable.
    /// </summary>
    void OnDisable() {
        shakeSeq.Pause();
    }
}

/// <summary>
/// Scales the object uniformly by width / height × 1.7777778, clamped to [0, 1], and re-applies it
/// on every screen resize.
/// </summary>
public class ScaleUIPortrait : MonoBehaviour {
    public event System.Action<float> OnScaleChange;

    void Awake() {
        // E.g. 1080x2340 gives 0.4615 × 1.7777778 ≈ 0.82; 1080x1920 gives exactly 1, and any wider
        // screen clamps to 1.
        transform.localScale = Vector3.one * Mathf.Clamp01((float)Screen.width / (float)Screen.height * 1.7777778f);
        // The event is reached through the UICamera type and is removed in OnDestroy, so it stops
        // calling into this object once it is destroyed.
        UICamera.onScreenResize += ScreenSizeChanged;
    }

    void OnDestroy() {
        UICamera.onScreenResize -= ScreenSizeChanged;
    }

    /// <summary>
    /// Recomputes the same clamped factor as Awake and passes it to OnScaleChange listeners; the
    /// event is raised only on a resize, never from Awake.
    /// </summary>
    private void ScreenSizeChanged() {
        float scaleCoefficient = (float)Screen.width / (float)Screen.height * 1.7777778f;
        transform.localScale = Vector3.one * Mathf.Clamp01(scaleCoefficient);

        if (OnScaleChange != null) {
            OnScaleChange(Mathf.Clamp01(scaleCoefficient));
        }
    }
}

/// <summary>
/// Same scaling with factor width / height × 0.6, clamped to [0, 1]: 1920x1080 gives 1.778 × 0.6 ≈
/// 1.07 and stays at 1, while 1280x1024 gives 1.25 × 0.6 = 0.75. No change event is raised.
/// </summary>
public class ScaleUILandscape : MonoBehaviour {

    void Awake() {
        transform.localScale = Vector3.one * Mathf.Clamp01((float)Screen.width / (float)Screen.height * 0.6f);
        UICamera.onScreenResize += ScreenSizeChanged;
    }

    void OnDestroy() {
        UICamera.onScreenResize -= ScreenSizeChanged;
    }

    private void ScreenSizeChanged() {
        transform.localScale = Vector3.one * Mathf.Clamp01((float)Screen.width / (float)Screen.height * 0.6f);
    }
}

/// <summary>
/// Popup with two actions: one exits the application, the other closes the popup.
/// </summary>
public class QuitConfirmPop : BaseView {
    public void Quit() {
        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        Application.Quit();
    }

    public void Cancle() {
        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        CloseUI();
    }
}

/// <summary>
/// Rating popup that ignores both buttons for BannedTime seconds after opening and keeps
/// UIManager.IsRateUsPageOn in step with its visibility, which the main menu's Update checks before
/// showing other popups.
/// </summary>
public class RateUsPop : BaseView {
    public bool CanClick;

    private float BannedClickTimer;
    public float BannedTime = 0.4f;

    public void Quit() {
        if (!CanClick) {
            return;
        }

        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        CloseUI();
    }

    public override void OnExit(object parm, System.Action exitFinish = null) {
        base.OnExit(parm, exitFinish);
        SingletonUnity<UIManager>.Instance.IsRateUsPageOn = false;
    }

    /// <summary>
    /// Clicks are blocked and the timer reset on every entry, so a tap landing in the first
    /// BannedTime seconds (0.4 by default) does nothing.
    /// </summary>
    public override void OnEnter(object parm, System.Action enterFinish = null) {
        base.OnEnter(parm, enterFinish);
        SingletonUnity<UIManager>.Instance.IsRateUsPageOn = true;

        CanClick = false;
        BannedClickTimer = BannedTime;
    }

    void Update() {
        if (!CanClick) {
            // Uses scaled delta time, unlike PassLevelInfo, so this lock does not run down while
            // Time.timeScale is zero.
            BannedClickTimer -= Time.deltaTime;
            if (BannedClickTimer <= 0) {
                CanClick = true;
            }
        }
    }

    /// <summary>
    /// Requests the platform rating, records the rated state right after that request, then closes
    /// the popup.
    /// </summary>
    public void Rate() {
        if (!CanClick) {
            return;
        }

        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        Platform.Rating();
        SingletonUnity<GameStatistics>.Instance.ChangeRateState(true);
        CloseUI();
    }
}

/// <summary>
/// Shows the main menu once, from Start.
/// </summary>
public class ScreenController : MonoBehaviour {
    void Start() {
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.MainMenuUIRoot, null, null);
    }
}

/// <summary>
/// Anchors this widget to the object named "UI Root" with zero offsets each time it is enabled.
/// </summary>
public class SetAnchorToUIRoot : MonoBehaviour {
    private UIWidget mUiWidget;
    private GameObject mUIPanel;

    void Awake() {
        mUiWidget = GetComponent<UIWidget>();
        // Looked up once by name; if no such object exists when Awake runs, every enable only logs
        // a warning.
        mUIPanel = GameObject.Find("UI Root");
    }

    void OnEnable() {
        if (mUIPanel != null) {
            mUiWidget.SetAnchor(mUIPanel, 0, 0, 0, 0);
            // After this, the anchors refresh only on enable rather than every frame.
            mUiWidget.updateAnchors = UIRect.AnchorUpdate.OnEnable;
        }
        else {
            Debug.LogWarning("Can't find UI Root");
        }
    }
}

/// <summary>
/// Main menu view. Update gates all deferred popups: none opens while the start animation is
/// pending, a screen transition is under way, or the rate-us or daily-login page is open.
/// </summary>
public class MainMenuUIRoot : BaseView {
    public UIToggle GameModeToggle;

    public GameObject TouchStartButton;
    /// <summary>
    /// Used both as the reverse duration of the menu tweens and as the delay before StartGame, so
    /// the game starts as the slide-out ends.
    /// </summary>
    public float ShiftOutTime = 0.2f;
    public float ShiftInTime = 0.4f;

    /// <summary>
    /// A progress bar used as a slider; Update sweeps its value between 0.2 and 0.8 as a hand hint.
    /// </summary>
    public UIProgressBar HandTween;
    Sequence handSeq;
    Tweener handTweener;
    private bool handToLeft;
    private bool isHandMoving;
    private float handMoveTimer;
    /// <summary>
    /// Seconds for one sweep in either direction; PlayHandAniamtion resets it to 1.
    /// </summary>
    private float handMoveInterval = 1f;

    public UITweener[] tweeners;
    public UITweener[] alphaTweeners;
    public UIToggle endlessModeToggle;
    public UIToggle levelModeToggle;

    public UIToggle modeToggle;
    public UILabel levelBestScore;
    public UILabel endlessBestScore;
    public UILabel levelInfo;
    public UILabel curScoreLabel;
    public UILabel pointCountLabel;

    public UISprite levelModeBestSpr;
    public UISprite endlessModeBestSpr;

    public GameObject LevelModeInfo;
    public GameObject NormalModeInfo;
    public GameObject SkinNoticeGO;

    /// <summary>
    /// While true, Update shakes SkinNoticeGO each time mSkinNoticeTimer runs out; SkinNotice sets
    /// the timer again to a random 1 to 3 seconds.
    /// </summary>
    bool mSkinShouldNotice;
    float mSkinNoticeTimer;

    public GameObject ChallengeNoticeGO;

    bool mChallengeShouldNotice;
    float mChallengeNoticeTimer;

    /// <summary>
    /// Set only in ChangeGameMode; StartGame reads it to choose between normal and level play.
    /// </summary>
    GameMode CurrentChooseMode;

    private bool isFirstSceneChange = false;
    private bool isInitVibrate;
    private bool isInitSound;
    private bool isInitMusic;
    private bool MusicToggleLoadChange = true;

    private bool isSettingToggleFirstIn = false;
    private bool mIsFirstIn = true;

    /// <summary>
    /// Allows one GainSkinConfirmPop at a time; cleared when that popup's OnConfirm fires.
    /// </summary>
    private bool mIsShowGainSkin;

    float mStartGameAnimTimer;
    bool mIsStartGameAnim;

    /// <summary>
    /// True means level mode, false endless; it starts true, so the first OnEnter selects level
    /// mode.
    /// </summary>
    bool mIsLevelMode = true;

    bool mIsSettingToggleAuto;
    public void Awake() {
        if (TouchStartButton != null) {
            // onPress fires on both press and release; TouchStartGame acts on the press only.
            UIEventListener.Get(TouchStartButton).onPress += TouchStartGame;
        }
        else {
            Debug.LogWarning("can not find touch start button in main menu");
        }

        for (int i = 0; i < tweeners.Length; i++) {
            tweeners[i].duration = ShiftOutTime;
        }

        // These flags make the first SoundSettingChange, ShakeSettingChange and MusicSettingChange
        // call apply the setting without click sound, vibration or music start and stop; later
        // calls give that feedback.
        isInitVibrate = true;
        isInitSound = true;
        isInitMusic = true;
        MusicToggleLoadChange = true;
        mIsFirstIn = true;
        isFirstSceneChange = true;
        mIsLevelMode = true;
        isSettingToggleFirstIn = true;

        SingletonUnity<Audio.AudioManager>.Instance.PlayBG();


    }

    public void Start() {
        mIsSettingToggleAuto = true;
        mIsShowGainSkin = false;
    }

    /// <summary>
    /// Notice shakes and the hand slider run every frame. After that, a pending start animation
    /// returns early, and each later check returns once it shows or is blocked by a popup, so at
    /// most one popup opens per frame.
    /// </summary>
    public void Update() {
        if (mSkinShouldNotice) {
            mSkinNoticeTimer -= Time.deltaTime;
            if (mSkinNoticeTimer <= 0) {
                SkinNotice();
            }
        }

        if (mChallengeShouldNotice) {
            mChallengeNoticeTimer -= Time.deltaTime;
            if (mChallengeNoticeTimer <= 0) {
                ChallengeNotice();
            }
        }

        #region hand tween
        if (isHandMoving) {
            float tweenStartValue = 0;
            float tweenEndValue = 0;
            // E.g. with handMoveInterval 1, handMoveTimer 0.25 and a left sweep, progress is 0.25
            // and the value is 0.8 + (0.2 − 0.8) × 0.25 = 0.65.
            float tweenProgress = Mathf.Clamp01(handMoveTimer / handMoveInterval);
            bool setTimerToZero = false;
            // At the end of a sweep the timer resets and the direction flips, but this frame still
            // uses the clamped progress of 1 with the old direction, so the value lands exactly on
            // the end point.
            if (handMoveTimer >= handMoveInterval) {
                setTimerToZero = true;
                handMoveTimer = 0;
            }

            if (handToLeft) {
                tweenStartValue = 0.8f;
                tweenEndValue = 0.2f;

                if (setTimerToZero) {
                    handToLeft = false;
                }
            }
            else {
                tweenStartValue = 0.2f;
                tweenEndValue = 0.8f;

                if (setTimerToZero) {
                    handToLeft = true;
                }
            }

            HandTween.value = DOVirtual.EasedValue(tweenStartValue, tweenEndValue, tweenProgress, Ease.Linear);

            // Incremented after use, so the first frame after PlayHandAniamtion shows progress 0.
            handMoveTimer += Time.deltaTime;
        } 
        #endregion

        if (mIsStartGameAnim) {
            mStartGameAnimTimer -= Time.deltaTime;
            if (mStartGameAnimTimer <= 0) {
                mIsStartGameAnim = false;
                StartGame();
            }
            // Returns every frame while the start animation is pending, so no popup opens over a
            // starting game.
            return;
        }

        if (SingletonUnity<UIManager>.Instance.IsCutTo) {
            return;
        }

        // The flag is cleared before showing, so one request opens the rate-us page once.
        if (SingletonUnity<UIManager>.Instance.NeedShowRateUsPage) {
            SingletonUnity<UIManager>.Instance.NeedShowRateUsPage = false;
            SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.RateUsPop);
            SingletonUnity<GameStatistics>.Instance.AddRateNumberLevel();
            return;
        }

        if (SingletonUnity<UIManager>.Instance.IsRateUsPageOn
            || SingletonUnity<UIManager>.Instance.IsDailyLoginPageOn) {
            return;
        }

        // Queued skins are shown first-in-first-out, one popup each; the next one waits until the
        // confirm callback clears mIsShowGainSkin.
        if (!mIsShowGainSkin) {
            if (SingletonUnity<SkinManager>.Instance.NeedToShowSkinItem.Count > 0) {
                int skinID = SingletonUnity<SkinManager>.Instance.NeedToShowSkinItem[0];
                ShowGainSkin(skinID);
                SingletonUnity<SkinManager>.Instance.NeedToShowSkinItem.RemoveAt(0);
                return;
            }
        }
    }

    private void ShowGainSkin(int skinID) {
        mIsShowGainSkin = true;
        // The confirm handler and the skin are set in the show callback, where the popup instance
        // is available.
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.GainSkinConfirmPop, (view, param) => {
            GainSkinConfirmPop confirmPop = view as GainSkinConfirmPop;
            confirmPop.OnConfirm += ShowGainSkinConfirm;
            confirmPop.ShowSkin(skinID);
        });
    }

    private void ShowGainSkinConfirm() {
        mIsShowGainSkin = false;
    }

    /// <summary>
    /// On the very first play only the game mode is set and the beginner guide is shown; otherwise
    /// normal or level play starts directly. In both cases the in-game menu is shown only after
    /// this menu finishes closing.
    /// </summary>
    public void StartGame() {
        if (GameController.IsFirstPlay) {
            GameController.IsFirstPlay = false;
            if (CurrentChooseMode == GameMode.Normal) {
                Singleton<Game>.Instance.SetGameMode(GameMode.Normal);
            }
            else {
                Singleton<Game>.Instance.SetGameMode(GameMode.Level);
            }

            SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.BeginnerGuide);
        }
        else {
            if (CurrentChooseMode == GameMode.Normal) {
                SingletonUnity<GameController>.Instance.StartNormalGame();
            }
            else {
                SingletonUnity<LevelManager>.Instance.StartLevel();
            }
        }

        // Counts games up to 3 and then stops increasing.
        if (SingletonUnity<GameController>.Instance.NumberOfGameCount < 3) {
            SingletonUnity<GameController>.Instance.NumberOfGameCount++;
        }

        CloseUI(() => {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GameMenuUIRoot);
        });
    }

    /// <summary>
    /// A press (not its release) starts the game. The menu slides out, and Update calls StartGame
    /// once ShiftOutTime has elapsed.
    /// </summary>
    private void TouchStartGame(GameObject go, bool isPress) {
        // The same guard (fake loading hidden and UIManager allowing interaction) is used by the
        // navigation, mode and back handlers.
        if (!isPress || !SingletonUnity<GameController>.Instance.isFakeLodingHided || !SingletonUnity<UIManager>.Instance.CanInteraction) {
            return;
        }

        PlayShiftOutTween(false);

        mIsStartGameAnim = true;
        mStartGameAnimTimer = ShiftOutTime;
    }

    /// <summary>
    /// Each entry slides the menu in, restarts the hand hint, re-applies the selected mode (scene
    /// and snake length), and refreshes labels and notice badges.
    /// </summary>
    public override void OnEnter(object parm, System.Action enterFinish = null) {
        base.OnEnter(parm, enterFinish);

        mIsSettingToggleAuto = true;
        PlayShiftOutTween(true);
        PlayHandAniamtion();
        ChangeGameMode();

        SingletonUnity<SkinManager>.Instance.UpdateAchievementSkinItem();

        // Skipped on the first entry after Awake; on later entries, the first of each day records
        // the point bucket. E.g. 137 points: 137 / 25 = 5, so the bucket is "125-149"; 500 or more
        // records "500+".
        if (!mIsFirstIn && SingletonUnity<LoginManager>.Instance.IsFirstLoginToday()) {
            SingletonUnity<LoginManager>.Instance.LoginToday();
            int playerTotalPoint = PointManager.GamePoint;
            int pointGap = 25;
            int pointGapNumber = playerTotalPoint / pointGap;
            if (playerTotalPoint >= 500) {
                FlurryManager.RecordFlurry(Event_Resource.Resource_Point, "500+");
            }
            else {
                FlurryManager.RecordFlurry(Event_Resource.Resource_Point, string.Format("{0}-{1}", pointGapNumber * pointGap, (pointGapNumber + 1) * pointGap - 1));
            }
        }

        if (mIsFirstIn) {
            mIsFirstIn = false;
        }

        SingletonUnity<UIManager>.Instance.CurrentInterface = InterfaceName.MainMenu;
        levelBestScore.text = LevelManager.LevelBestScore.ToString();
        endlessBestScore.text = Singleton<UserLocalData>.Instance.GetBestScore().ToString();

        // Centers each best-score label and its sprite as one row. w = (label + 20 + sprite) / 2;
        // label center goes to w − label / 2, sprite center to −(w − sprite / 2). E.g. label 60,
        // sprite 40: w = 60, label at 30, sprite at −40, leaving 20 between them. label.width / 2
        // is integer division.
        float betweenSpace = 20;
        float width = 0;
        width = (levelBestScore.width + betweenSpace + levelModeBestSpr.width) / 2;

        Vector3 pos;
        pos = levelBestScore.transform.localPosition;
        pos.x = (width - levelBestScore.width / 2);
        levelBestScore.transform.localPosition = pos;

        pos.x = -(width - levelModeBestSpr.width / 2);
        levelModeBestSpr.transform.localPosition = pos;

        width = (endlessBestScore.width + betweenSpace + endlessModeBestSpr.width) / 2;
        pos = endlessBestScore.transform.localPosition;
        pos.x = (width - endlessBestScore.width / 2);
        endlessBestScore.transform.localPosition = pos;

        pos.x = -(width - endlessModeBestSpr.width / 2);
        endlessModeBestSpr.transform.localPosition = pos;


        // The level number is shown alone when GameScore is 0, otherwise with the score in
        // parentheses, e.g. level 7 with score 120 gives "LEVEL 7 (120)" with colored parts.
        levelInfo.text = "[89FFD1]LEVEL[-] " + (LevelManager.GameScore == 0 ? LevelManager.CurrentLevel.ToString() : string.Format("{0} ([fefe6e]{1}[-])", LevelManager.CurrentLevel, LevelManager.GameScore));
        pointCountLabel.text = PointManager.GamePoint.ToString();

        // Badge visibility is recomputed on each entry; a shake runs at once and Update repeats it
        // at random intervals.
        if (SingletonUnity<SkinManager>.Instance.AnySkinNeedNotice()) {
            SkinNoticeGO.SetActive(true);
            mSkinShouldNotice = true;
            SkinNotice();
        }
        else {
            SkinNoticeGO.SetActive(false);
            mSkinShouldNotice = false;
        }

        if (SingletonUnity<ChallengeManager>.Instance.NeedNotice()) {
            ChallengeNoticeGO.SetActive(true);
            mChallengeShouldNotice = true;
            ChallengeNotice();
        }
        else {
            ChallengeNoticeGO.SetActive(false);
            mChallengeShouldNotice = false;
        }
    }

    public override void OnExit(object parm, System.Action exitFinish = null) {
        base.OnExit(parm, exitFinish);
        StopAllCoroutines();
    }

    /// <summary>
    /// True plays every tweener forward over ShiftInTime, false plays them in reverse over
    /// ShiftOutTime. The duration is set on each call because both directions use the same
    /// tweeners.
    /// </summary>
    private void PlayShiftOutTween(bool isIn) {
        for (int i = 0; i < tweeners.Length; i++) {
            if (isIn) {
                tweeners[i].duration = ShiftInTime;
                tweeners[i].PlayForward();
            }
            else {
                tweeners[i].duration = ShiftOutTime;
                tweeners[i].PlayReverse();
            }
        }
    }

    /// <summary>
    /// Clears any pending start animation, so re-enabling the menu cannot run a leftover StartGame.
    /// </summary>
    void OnEnable() {
        mIsStartGameAnim = false;
        mStartGameAnimTimer = 0;
    }

    /// <summary>
    /// Stops the hand slider; the next OnEnter restarts it through PlayHandAniamtion.
    /// </summary>
    void OnDisable() {
        isHandMoving = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// Sets the value to 0.5, but the next Update sets 0.8, the start of the left sweep.
    /// </summary>
    public void PlayHandAniamtion() {
        isHandMoving = true;
        handToLeft = true;
        handMoveTimer = 0;
        handMoveInterval = 1f;
        HandTween.value = 0.5f;
    }

    public void ToChallengeMenu() {
        if (!SingletonUnity<GameController>.Instance.isFakeLodingHided || !SingletonUnity<UIManager>.Instance.CanInteraction) {
            return;
        }

        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);

        // Waits for this menu to close before showing the next one, then resets that view's scroll
        // position once it is available.
        CloseUI(() => {
            SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.ChallengeMenuUIRoot, (view, param) => {
                ChallengeMenuUIRoot manu = view as ChallengeMenuUIRoot;
                manu.ResetScrollViewPosition();
            });
        });
    }

    public void ToSkinMenu() {
        if (!SingletonUnity<GameController>.Instance.isFakeLodingHided || !SingletonUnity<UIManager>.Instance.CanInteraction) {
            return;
        }

        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);

        CloseUI(() => {
            SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.SkinMenuUIRoot, (view, param) => {
                SkinMenuUIRoot manu = view as SkinMenuUIRoot;
                manu.ResetScrollViewPosition();
            });
        });
    }

    public void SettingToggleChange() { }

    /// <summary>
    /// Opens the settings page on top of this menu without closing it.
    /// </summary>
    public void SettingToggleClick() {
        if (!SingletonUnity<GameController>.Instance.isFakeLodingHided || !SingletonUnity<UIManager>.Instance.CanInteraction) {
            return;
        }

        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.SettingMenuUIRoot);
        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
    }

    /// <summary>
    /// Saves the toggle value, copies it into GameController, and plays the click only from the
    /// second call on.
    /// </summary>
    public void SoundSettingChange() {
        SettingChange(UserLocalDataType.SoundOn);
        SingletonUnity<GameController>.Instance.SoundOn = Singleton<UserLocalData>.Instance.GetSetting(UserLocalDataType.SoundOn);
        if (isInitSound) {
            isInitSound = false;
            return;
        }
        else {
            SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        }
    }

    /// <summary>
    /// From the second call on, turning vibration on gives a light vibration as feedback; turning
    /// it off gives only the click.
    /// </summary>
    public void ShakeSettingChange() {
        SettingChange(UserLocalDataType.ShakeOn);
        SingletonUnity<GameController>.Instance.VibrateOn = Singleton<UserLocalData>.Instance.GetSetting(UserLocalDataType.ShakeOn);
        if (isInitVibrate) {
            isInitVibrate = false;
            return;
        }
        else {
            if (SingletonUnity<GameController>.Instance.VibrateOn) {
                SingletonUnity<VibrateController>.Instance.LightVibrate();
            }

            SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        }
    }

    /// <summary>
    /// From the second call on, music is started or stopped to match the new value.
    /// </summary>
    public void MusicSettingChange() {
        SettingChange(UserLocalDataType.MusicOn);
        SingletonUnity<GameController>.Instance.MusicOn = Singleton<UserLocalData>.Instance.GetSetting(UserLocalDataType.MusicOn);
        if (isInitMusic) {
            isInitMusic = false;
            return;
        }
        else {
            if (SingletonUnity<GameController>.Instance.MusicOn) {
                SingletonUnity<Audio.AudioManager>.Instance.PlayBG();
            }
            else {
                SingletonUnity<Audio.AudioManager>.Instance.StopBG();
            }

            SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        }
    }

    /// <summary>
    /// Reads UIToggle.current, so it gives the intended value only when called from a toggle's
    /// change callback.
    /// </summary>
    void SettingChange(UserLocalDataType setting) {
        bool isSettingOn = UIToggle.current.value;

        Singleton<UserLocalData>.Instance.SetSetting(setting, isSettingOn);
    }

    /// <summary>
    /// Selecting endless always sets modeToggle off but switches only if level mode was active, so
    /// repeated presses just play the click.
    /// </summary>
    public void EndlessModeCheck() {
        if (!SingletonUnity<GameController>.Instance.isFakeLodingHided || !SingletonUnity<UIManager>.Instance.CanInteraction) {
            return;
        }

        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(true);

        modeToggle.value = false;
        if (!mIsLevelMode) {
            return;
        }

        mIsLevelMode = false;
        ChangeGameMode();
    }

    /// <summary>
    /// Mirror of EndlessModeCheck: sets modeToggle on and switches only if endless was active.
    /// </summary>
    public void LevelModeButtonCheck() {
        if (!SingletonUnity<GameController>.Instance.isFakeLodingHided || !SingletonUnity<UIManager>.Instance.CanInteraction) {
            return;
        }

        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(true);

        modeToggle.value = true;
        if (mIsLevelMode) {
            return;
        }

        mIsLevelMode = true;
        ChangeGameMode();
    }

    /// <summary>
    /// Follows levelModeToggle (on means level, off means endless) and calls ChangeGameMode only
    /// when the mode actually changes.
    /// </summary>
    public void ModeToggleChange() {
        if (levelModeToggle.value) {
            if (!mIsLevelMode) {
                mIsLevelMode = true;
                ChangeGameMode();
            }
        }
        else {
            if (!mIsLevelMode) {
                return;
            }
            mIsLevelMode = false;
            ChangeGameMode();
        }
    }

    /// <summary>
    /// Level mode uses LevelManager.SnakeLength when it is positive, otherwise the default length;
    /// endless always uses the default. The scene changes before the length is applied.
    /// </summary>
    void ChangeGameMode() {
        bool chooseLevelMode = mIsLevelMode;
        int snakeLength = SingletonUnity<SnakeSetting>.Instance.DefaultLength;
        if (chooseLevelMode) {
            CurrentChooseMode = GameMode.Level;

            int levelSnakeLength = LevelManager.SnakeLength;
            if (levelSnakeLength > 0) {
                snakeLength = levelSnakeLength;
            }

            SceneChange(SingletonUnity<SceneManager>.Instance.LevelModeSceneID);
        }
        else {
            CurrentChooseMode = GameMode.Normal;

            SceneChange(SingletonUnity<SceneManager>.Instance.EndlessModeSceneID);
        }

        ChangeSnakeLength(snakeLength);
    }

    /// <summary>
    /// Does nothing when there is no main snake.
    /// </summary>
    void ChangeSnakeLength(int snakeLength) {
        Snake mainSnake = Pool<Snake, SnakeManager>.Instance.MainSnake;
        if (mainSnake != null) {
            mainSnake.ForceSetLength(snakeLength);
        }
    }

    public void PlatformTest() {
        Platform.PlatformTest();
    }

    public void ShowAdjust() {
        SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.AdjustSettingMenuUIRoot);
    }

    public void SceneChange(int sceneID) {
        SingletonUnity<SceneManager>.Instance.ChangeScene(sceneID);
    }

    /// <summary>
    /// Back from the main menu opens the quit confirmation instead of closing the menu.
    /// </summary>
    public override void Back(object parm = null, System.Action closeFinish = null) {
        if (!SingletonUnity<GameController>.Instance.isFakeLodingHided || !SingletonUnity<UIManager>.Instance.CanInteraction) {
            return;
        }

        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.QuitConfirmPop);
    }

    /// <summary>
    /// Shakes the badge's scale for 0.4 seconds (strength 0.5, vibrato 10, randomness 90) and
    /// schedules the next shake 1 to 3 seconds later.
    /// </summary>
    void SkinNotice() {
        SkinNoticeGO.transform.DOShakeScale(0.4f, 0.5f, 10, 90f);
        mSkinNoticeTimer = Random.Range(1f, 3f);
    }

    void ChallengeNotice() {
        ChallengeNoticeGO.transform.DOShakeScale(0.4f, 0.5f, 10, 90f);
        mChallengeNoticeTimer = Random.Range(1f, 3f);
    }
}
