/*
 * Sets the main camera's field of view from a width rate. Each LateUpdate, AdaptFOV turns
 * CurrentRate times a reference field width into a vertical FOV for the actual aspect, so the
 * visible width at the far clip plane does not depend on screen shape. Tweens on CurrentRate zoom
 * the view: a first-run widening to 1, a zoom-in when the main snake dies, a return on continue,
 * 0.5 on level pass and a short bounce on hammer smash. Sideways moves toward the death or pass
 * point are eased by hand in Update. On death it also places a sausage feature chosen from the
 * death block's Type.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CameraAdapt : MonoBehaviour
{
    private Camera mCamera;

    /// <summary>
    /// Reference screen of 480 wide by 800 high, turned into a width-to-height ratio of 0.6 in
    /// Start.
    /// </summary>
    private float mAdaptScreenHeight = 800.0f;
    private float mAdaptScreenWidth = 480.0f;
    private float mAdapatFieldWidth;

    public AnimationCurve focusStepCurve;

    public float CurrentRate;

    private float mRateDampTime = 1f;
    private float mRateVelocity = 0f;

    public bool IsFirstDamp = true;

    private Tweener rateTweener;
    private Tweener closeUpTweener;
    private Tweener deathTweener;
    private Tweener rebackCenterTweener;
    private Tweener rebackFiledTweener;
    private Tweener passTweener;
    private Tweener passForwardTweener;
    private Tweener hammerSmashTwneer;

    private bool mMainSnakeDeath;

    /// <summary>
    /// Target world width shown by the orthographic size.
    /// </summary>
    private float mOrthoGraphicSizeWidth = 5.1f;

    public Transform mTransform;

    private bool isClosing;
    private float closeTimer;
    private float closeDuration;
    private float closeStartX;
    private float closeEndX;
    private Ease closeTweenerEase;

    void Awake()
    {
        
        mTransform = GetComponent<Transform>();
        // Widens CurrentRate to 1 over 2 seconds; AdaptFOV starts it once per run.
        rateTweener = DOTween.To(() => CurrentRate, x => CurrentRate = x, 1f, 2f).SetEase(Ease.OutQuart);
        SetOption(rateTweener);

        passTweener = DOTween.To(() => CurrentRate, x => CurrentRate = x, 0.5f, 0.5f).SetEase(Ease.InOutSine);
        SetOption(passTweener);
        passForwardTweener = mTransform.DOLocalMoveY(0.5f, 0.5f).SetEase(Ease.InOutSine);
        SetOption(passForwardTweener);

        rebackCenterTweener = mTransform.DOLocalMoveX(0f, 0.5f);
        SetOption(rebackCenterTweener);

        rebackFiledTweener = DOTween.To(() => CurrentRate, x => CurrentRate = x, 1f, 0.5f);
        SetOption(rebackFiledTweener);
    }

    /// <summary>
    /// Each shared tween starts paused, runs on unscaled time and is not auto-killed, so Restart
    /// can replay it any number of times.
    /// </summary>
    void SetOption(Tweener tweener)
    {
        tweener.Pause();
        tweener.SetUpdate(true);
        tweener.SetAutoKill(false);
    }

    void OnEnable()
    {
        Messenger.AddListener(MsgType.OnGameContinue, OnGameContinue);
        Messenger.AddListener(MsgType.OnPassLevel, OnPassLevel);

        Messenger.AddListener<Snake>(MsgType.OnMainSnakeDeath, OnMainSnakeDeath);
        
        Messenger.AddListener(MsgType.OnHammerBlockSmash, OnHammerSmash);

        CurrentRate = 0.8f;
    }

    void OnDisable()
    {
        Messenger.RemoveListener(MsgType.OnGameContinue, OnGameContinue);
        Messenger.RemoveListener(MsgType.OnPassLevel, OnPassLevel);

        Messenger.RemoveListener<Snake>(MsgType.OnMainSnakeDeath, OnMainSnakeDeath);
        Messenger.RemoveListener(MsgType.OnHammerBlockSmash, OnHammerSmash);
    }

    void Start()
    {
        mCamera = Camera.main;

        if (mCamera != null)
        {
            float fos = mCamera.fieldOfView;
            float farClip = mCamera.farClipPlane;
            // Width of the view at the far plane for the reference screen: with FOV 60 and far
            // clip 100, fieldH is 200 × tan 30° ≈ 115.5 and fieldW ≈ 69.3.
            float fieldH = 2f * farClip * Mathf.Tan((fos * 0.5f) * Mathf.Deg2Rad);
            float fieldW = fieldH * (mAdaptScreenWidth / mAdaptScreenHeight);
            mAdapatFieldWidth = fieldW;
        }
        else
        {
            Debug.LogWarning("can not find main camera");
        }

        CurrentRate = 0.8f;

        AdaptFOV();

        AdaptOrthographicSize();
    }

    void Update()
    {
        if (isClosing)
        {
            closeTimer += Time.unscaledDeltaTime;
            float k = 0;

            // Guards the division; with a zero duration the camera stays at the start x and the
            // move ends in the same frame.
            if (closeDuration != 0)
            {
                k = Mathf.Clamp01(closeTimer / closeDuration);
            }

            // With start 0, end 2 and OutCubic at half time, the eased value is 1 − 0.5³ = 0.875,
            // so x is 1.75.
            float v = DOVirtual.EasedValue(closeStartX, closeEndX, k, closeTweenerEase);

            Vector3 pos = mTransform.localPosition;
            pos.x = v;
            mTransform.localPosition = pos;

            if (closeTimer >= closeDuration)
            {
                isClosing = false;
            }
        }
    }

    void AdaptFOV()
    {
        if (mCamera == null)
        {
            Debug.LogWarning("can not find main camera");
            return;
        }

        // Fires on the first frame the game is Running, and only again after Reset sets
        // IsFirstDamp back to true.
        if (Game.Instance.GetGameState() == GameState.Running && IsFirstDamp)
        {
            IsFirstDamp = false;
            rateTweener.Restart(true);
        }

        // With field width 69.3, rate 0.8 and aspect 0.5625, the width is 55.4, the height is
        // 98.6, and the FOV is 2 × atan(49.3 / 100) ≈ 52.5°.
        float fieldWidth = mAdapatFieldWidth * CurrentRate;
        float fieldHeight = fieldWidth / mCamera.aspect;
        float fos = Mathf.Atan((fieldHeight * 0.5f) / mCamera.farClipPlane) * Mathf.Rad2Deg * 2.0f;
        mCamera.fieldOfView = fos;
    }

    public void Reset()
    {
        IsFirstDamp = true;

        CurrentRate = 0.8f;
        mTransform.localPosition = Vector3.zero;

        mMainSnakeDeath = false;
        rateTweener.Pause();
        // deathTweener and hammerSmashTwneer are only created on first use; pausing one not yet
        // created does nothing.
        deathTweener.Pause();
        isClosing = false;

        passTweener.Pause();
        rebackCenterTweener.Pause();
        rebackFiledTweener.Pause();
    }

    public void OnMainSnakeDeath(Snake mainSnake)
    {
        mMainSnakeDeath = true;

        hammerSmashTwneer.Pause();

        // In a challenge whose goal counts death as success, there is no zoom, no camera move and
        // no feature; only the death flag and the paused smash bounce remain.
        if (Game.Instance.GetGameMode() == GameMode.Challenge &&
            ChallengeManager.Instance.goal.DeathIsSuccess)
        {
            return;
        }

        if (deathTweener == null)
        {
            // Zooms in to rate 0.6 over 1.5 seconds, in step with the sideways move set up below.
            deathTweener = DOTween.To(() => CurrentRate, x => CurrentRate = x, 0.6f, 1.5f).SetEase(Ease.OutCubic);
            SetOption(deathTweener);
        }

        deathTweener.Restart(true);

        isClosing = true;
        closeTimer = 0f;
        closeDuration = 1.5f;
        closeTweenerEase = Ease.OutCubic;
        closeStartX = mTransform.localPosition.x;
        // Moves the camera's local x toward the death block's world x over 1.5 seconds.
        closeEndX = mainSnake.mDeathBlock.mTransform.position.x;

        // A death block that is not a DeathBlock gets a random rock. Types 0 to 4 pick their own
        // feature and angle range; any other Type keeps a random rock with no rotation.
        Block block = mainSnake.mDeathBlock as DeathBlock;

        SausageFeature feature = null;
        float rotateAngle = 0f;

        if (block != null)
        {
            int type = (int) SausageFeatureType.RandomRock;

            if (block.Type == 0)
            {
                type = (int) SausageFeatureType.Cut;
                rotateAngle = UnityEngine.Random.Range(-10f, 10f);
            }
            else if (block.Type == 1)
            {
                type = (int) SausageFeatureType.Burn;
                rotateAngle = UnityEngine.Random.Range(-10f, 10f);
            }
            else if (block.Type == 2)
            {
                type = (int) SausageFeatureType.Scissors;
                rotateAngle = UnityEngine.Random.Range(-5f, 5f);
            }
            else if (block.Type == 3)
            {
                type = (int) SausageFeatureType.Scissors1;
                rotateAngle = UnityEngine.Random.Range(-5f, 5f);
            }
            else if (block.Type == 4)
            {
                type = (int) SausageFeatureType.Electric;
                rotateAngle = UnityEngine.Random.Range(-10f, 10f);
            }

            feature = Pools<SausageFeature, SausageFeatureCreator>.Instance.CreateFeature(type,
                SkinManager.Instance.GetCurrentSkinID());
        }
        else
        {
            
            feature = Pools<SausageFeature, SausageFeatureCreator>.Instance.CreateFeature(
                (int) SausageFeatureType.RandomRock, SkinManager.Instance.GetCurrentSkinID());
            rotateAngle = UnityEngine.Random.Range(-5f, 5f);
            
        }

        if (feature != null)
        {
            var position = mainSnake.mDeathPosition;
            // The feature sits 0.2 further along z than the death position and turns about world
            // up by the random angle.
            position.z += 0.2f;
            feature.mTransform.position = position;
            feature.mTransform.Rotate(Vector3.up, rotateAngle, Space.World);
        }
    }

    /// <summary>
    /// Undoes the death view: rate goes back to 1 and local x back to 0, both over 0.5 seconds.
    /// </summary>
    public void OnGameContinue()
    {
        mMainSnakeDeath = false;
        deathTweener.Pause();
        isClosing = false;
        rebackFiledTweener.Restart(true);
        rebackCenterTweener.Restart(true);
    }

    void AdaptOrthographicSize()
    {
        // Half the height that fits width 5.1: with aspect 0.5625 the height is 9.07, so the size
        // is 4.53.
        mCamera.orthographicSize = (mOrthoGraphicSizeWidth / mCamera.aspect) / 2;
    }

    void LateUpdate()
    {
        AdaptFOV();
    }
    
    private void OnPassLevel()
    {
        // On a pass, the camera's x eases to the main snake's x over 0.5 seconds while the rate
        // drops to 0.5 and local y rises to 0.5.
        Snake mainSnake = Pool<Snake, SnakeManager>.Instance.MainSnake;

        isClosing = true;
        closeTimer = 0f;
        closeDuration = 0.5f;
        closeTweenerEase = Ease.InOutSine;
        closeStartX = mTransform.localPosition.x;
        closeEndX = mainSnake.Position.x;

        passTweener.Restart(true);
        passForwardTweener.Restart(true);
    }

    private void OnHammerSmash()
    {
        // Runs only while a living main snake exists. The rate goes to 0.97 in 0.15 seconds and,
        // with two yoyo loops, back again. This tween is not set to unscaled time, so it follows
        // Time.timeScale.
        if (Pool<Snake, SnakeManager>.Instance.HasMainSnake == true &&
            Pool<Snake, SnakeManager>.Instance.MainSnake.IsDeath == false)
        {
            if (hammerSmashTwneer == null)
            {
                hammerSmashTwneer = DOTween.To(() => CurrentRate, x => CurrentRate = x, 0.97f, 0.15f);
                hammerSmashTwneer.Pause();
                hammerSmashTwneer.SetAutoKill(false);
                hammerSmashTwneer.SetLoops(2, LoopType.Yoyo);
            }

            hammerSmashTwneer.Restart(true);
            
            SingletonUnity<VibrateController>.Instance.LightVibrate();
        }


    }
}
