/*
 * Gives the camera rig short shakes and a small vertical bob, built with DOTween once in Awake,
 * paused and kept alive so that message handlers can replay them with Restart. Handlers are
 * subscribed in OnEnable and removed in OnDisable. Death-block collisions and the scissor
 * ready-clip play an effect only while a live main snake exists, and main snake death stops motion
 * and zeroes the local position. Every shake tween snaps the local position back to zero when it
 * completes, so zero local offset is the rig's rest position.
 */
using UnityEngine;
using DG.Tweening;

public class CameraEffect : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Awake with this object's own Transform. Each tween is bound to it when built,
    /// so assigning a different Transform later does not retarget existing tweens.
    /// </summary>
    public Transform mTransform;
    Tweener mainSnakeShakeTweener;
    Tweener blockBreakShakeTweener;
    Tweener blockCollidedShakeTweener;
    Tweener scissorClipTwneer;
    Tweener hammerSmashTwneer;
    Sequence scissorClipReadyQue;
    /// <summary>
    /// Must run after mTransform is assigned, as Awake does. All shakes use vibrato 50 and differ
    /// only in duration and strength.
    /// </summary>
    void SetTweener()
    {
        mainSnakeShakeTweener = CreateShakeTweener(0.3f, 0.4f, 50);
        blockBreakShakeTweener = CreateShakeTweener(0.3f, 0.08f, 50);
        blockCollidedShakeTweener = CreateShakeTweener(0.3f, 0.05f, 50);
        scissorClipTwneer = CreateShakeTweener(0.3f, 0.05f, 50);
        hammerSmashTwneer = CreateShakeTweener(0.1f, 0.02f, 50);
        // Moves local Y to 0.06 over 0.05 s and then back to 0 over 0.05 s, a 0.1 s bob that ends
        // at rest on its own.
        scissorClipReadyQue = DOTween.Sequence()
                                    .Append(mTransform.DOLocalMoveY(0.06f, 0.05f))
                                    .Append(mTransform.DOLocalMoveY(0, 0.05f));
        // Paused and not auto-killed so Restart can replay it; an auto-killed sequence would be
        // gone after its first run.
        scissorClipReadyQue.Pause();
        scissorClipReadyQue.SetAutoKill(false);
    }

    Tweener CreateShakeTweener(float duration, float strength, int vibrato)
    {
        var newTweener = mTransform.DOShakePosition(duration, strength, vibrato);
        SetOptions(newTweener);
        return newTweener;
    }

    Tweener CreateShakeTweener(float duration, Vector3 strength, int vibrato)
    {
        var newTweener = mTransform.DOShakePosition(duration, strength, vibrato);
        SetOptions(newTweener);
        return newTweener;
    }

    /// <summary>
    /// Every shake is paused so it does not play when built, and is kept alive so it can be
    /// restarted many times.
    /// </summary>
    void SetOptions(Tweener newTweener)
    {
        newTweener.Pause();
        newTweener.SetAutoKill(false);
        // A shake can end a frame away from its start, so completion forces the local position
        // back to exactly zero.
        newTweener.OnComplete(
            () =>
            {
                mTransform.localPosition = Vector3.zero;
            }
        );
    }

    void Awake()
    {
        mTransform = GetComponent<Transform>();
        // mTransform has to be set before SetTweener, because every tween is created against it.
        SetTweener();
    }

    void OnEnable()
    {
        Messenger.AddListener<Snake>(MsgType.OnMainSnakeDeath, OnMainSnakeDeath);
        Messenger.AddListener<Block, float>(MsgType.OnBlockCollided, OnBlockCollided);
        Messenger.AddListener(MsgType.OnScissorBlockClip, OnScissorBlockClip);
        Messenger.AddListener(MsgType.OnScissorBlockReadyClip, OnScissorBlockReadyClip);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<Snake>(MsgType.OnMainSnakeDeath, OnMainSnakeDeath);
        Messenger.RemoveListener<Block, float>(MsgType.OnBlockCollided, OnBlockCollided);
        Messenger.RemoveListener(MsgType.OnScissorBlockClip, OnScissorBlockClip);
        Messenger.RemoveListener(MsgType.OnScissorBlockReadyClip, OnScissorBlockReadyClip);
    }

    void OnBlockBreak(Block block)
    {
        blockBreakShakeTweener.Restart(true);
    }

    void OnMainSnakeDeath(Snake mainSnake)
    {
        // Paused tweens never reach OnComplete, so the position is zeroed by hand to drop whatever
        // offset the bob or collision shake left mid-motion.
        scissorClipReadyQue.Pause();
        blockCollidedShakeTweener.Pause();
        mTransform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Only DeathBlock hits of type Shrink or Heat shake, and only while a live main snake exists;
    /// other blocks return early.
    /// </summary>
    void OnBlockCollided(Block block, float interval)
    {
        DeathBlock deathBlock = block as DeathBlock;
        if (deathBlock == null) return;
        if (Pool<Snake, SnakeManager>.Instance.HasMainSnake && !Pool<Snake, SnakeManager>.Instance.MainSnake.IsDeath)
        {
            switch (deathBlock.type)
            {
                case DeathBlockType.Shrink:
                case DeathBlockType.Heat:
                    // Restart rewinds and replays from the start, so hits arriving within 0.3 s
                    // restart the shake instead of stacking offsets.
                    blockCollidedShakeTweener.Restart(true);
                    break;
            }
        }
    }

    void OnScissorBlockClip()
    {
        SingletonUnity<VibrateController>.Instance.LightVibrate();
    }

    void OnScissorBlockReadyClip()
    {
        // Uses the same live-main-snake guard as OnBlockCollided, so no bob plays after the snake
        // has died.
        if (Pool<Snake, SnakeManager>.Instance.HasMainSnake && !Pool<Snake, SnakeManager>.Instance.MainSnake.IsDeath)
        {
            scissorClipReadyQue.Restart(true);
        }
    }

    /// <summary>
    /// Called from CameraFollow.Reset on a game reset; it zeroes the local offset but leaves the
    /// tweens as they are.
    /// </summary>
    public void Reset()
    {
        mTransform.localPosition = Vector3.zero;
    }
}
