/*
 * Controls global game speed. Scaling Time.timeScale also scales the physics step, which keeps
 * fixed updates in proportion. When the main snake dies, a DOTween tween slows time toward 0.05.
 * The reback message tweens it back to 1, and continuing the game resets it straight to 1. Both
 * tweens are created once and reused, and they run on unscaled time so slow motion does not slow
 * them.
 */
using UnityEngine;
using DG.Tweening;

public class TimeController : SingletonUnity<TimeController> {

    public float originFixedDeltaTime = 0.01f;

    Tweener snakeDeathTweener;
    Tweener snakeDeathRebackTweener;

    void OnEnable()
    {
        Messenger.AddListener<Snake>(MsgType.OnMainSnakeDeath, OnMainSnakeDeath);
        Messenger.AddListener(MsgType.OnMainSnakeDeathFeatureReback, OnMainSnakeDeathFeatureReback);
        Messenger.AddListener(MsgType.OnGameContinue, OnDeathContinue);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<Snake>(MsgType.OnMainSnakeDeath, OnMainSnakeDeath);
        Messenger.RemoveListener(MsgType.OnMainSnakeDeathFeatureReback, OnMainSnakeDeathFeatureReback);
        Messenger.RemoveListener(MsgType.OnGameContinue,OnDeathContinue);
    }

    protected override void Awake()
    {
        base.Awake();
        // The physics step at startup is stored as the unscaled base that SetTimeScale multiplies.
        originFixedDeltaTime = Time.fixedDeltaTime;
    }


    public void SetTimeScale(float timeScale)
    {
        Time.timeScale = timeScale;
        Time.fixedDeltaTime = originFixedDeltaTime * timeScale;
    }

    void OnMainSnakeDeath(Snake mainSnake)
    {
        // In challenge mode, a death that counts as success skips the slow-motion.
        if (Game.Instance.GetGameMode() == GameMode.Challenge)
        {
            if (SingletonUnity<ChallengeManager>.Instance.goal.DeathIsSuccess)
            {
                return;
            }
           
        }
       

        if (snakeDeathTweener == null)
        {
            // Eases from the current scale to 0.05 over one second, cubic-in. AutoKill is off so
            // Restart can replay it on later deaths.
            snakeDeathTweener = DOTween.To(() => Time.timeScale, x => SetTimeScale(x), 0.05f, 1)
                .SetEase(Ease.InCubic).SetUpdate(true).Pause().SetAutoKill(false);
        }

        snakeDeathTweener.Restart(true);

    }

    void OnMainSnakeDeathFeatureReback()
    {
        // The slowdown is paused first so the two tweens do not both drive the time scale.
        snakeDeathTweener.Pause();

        if (snakeDeathRebackTweener == null)
        {
            snakeDeathRebackTweener = DOTween.To(() => Time.timeScale, x => SetTimeScale(x), 1, 1).SetEase(Ease.InSine).SetUpdate(true).SetAutoKill(false).Pause();
        }

        snakeDeathRebackTweener.Restart(true);

    }

    void OnDeathContinue()
    {
        Reset();
    }

    /// <summary>
    /// Both tweens must already exist here, because Pause is called on each of them.
    /// </summary>
    public void Reset()
    {
        snakeDeathTweener.Pause();
        snakeDeathRebackTweener.Pause();
        SetTimeScale(1);

    }
}
