/*
 * Animation events for a hammer block. LeftDown and RightDown each play their side's particle
 * system when block effects are allowed, then play a smash sound. Only if the controller's block
 * has collided with the snake do they broadcast the smash message and launch a pooled squash piece
 * from that side's particle position. The two handlers differ only in the side they use. They
 * share the forceDirection and force fields, which are overwritten on every call.
 */
using UnityEngine;
using DG.Tweening;
using MonsterLove.StateMachine;

public class SVB_Effect_SausageSmashAttack : MonoBehaviour
{

    public BlockAnimationController blockAnimController;
    public ParticleSystem leftPS;
    public ParticleSystem rightPS;

    private float force;

    private Vector3 forceDirection = Vector3.forward;

    private bool HasFX = true;
    private bool HasSausageModelFX = true;

    void Awake()
    {
        HasFX = true;
        if (QualityManager.IsBannedEffect(EffectType.BlockEffect))
        {
            HasFX = false;
        }

        if (QualityManager.IsBannedEffect(EffectType.SausageModel))
        {
            HasSausageModelFX = false;
        }
    }

    public void LeftDown()
    {
        if (HasFX)
        {
            leftPS.Play();
        }

        SingletonUnity<Audio.AudioManager>.Instance.PlaySoundEffect(Audio.SoundType.Smash, 0.15f);

        // With no block, the particles and sound still play, but no message or piece follows.
        if (blockAnimController.block == null)
        {
            return;
        }

        if (blockAnimController.block.CollidedWithSnake)
        {
            Messenger.Broadcast(MsgType.OnHammerBlockSmash);

            if (HasSausageModelFX)
            {
                SausageSquashFXModel fx = Pool<SausageSquashFXModel, SausageSquashFXModelCreator>.Instance.CreateModel();
                fx.mRigidbody.MovePosition(leftPS.transform.position);
                // z is fixed at 1, y is in [0.1, 0.4] and x is in [-0.2, 0.2], so the piece flies
                // mainly along world +z with a slight lift and sideways jitter. For example, (0.1,
                // 0.3, 1) normalizes to about (0.095, 0.286, 0.953).
                forceDirection.z = 1f;
                forceDirection.y = Random.Range(0.1f, 0.4f);
                forceDirection.x = Random.Range(-0.2f, 0.2f);
                force = Random.Range(2f, 4f);
                fx.mRigidbody.AddForce(forceDirection.normalized * force, ForceMode.Impulse);
            }
                        
        }
    }

    public void RightDown()
    {
        if (HasFX)
        {
            rightPS.Play();
        }

        SingletonUnity<Audio.AudioManager>.Instance.PlaySoundEffect(Audio.SoundType.Smash, 0.15f);

        // Same early exit as LeftDown: particles and sound have already played.
        if (blockAnimController.block == null)
        {
            return;
        }

        if (blockAnimController.block.CollidedWithSnake)
        {
            Messenger.Broadcast(MsgType.OnHammerBlockSmash);

            if (HasSausageModelFX)
            {
                SausageSquashFXModel fx = Pool<SausageSquashFXModel, SausageSquashFXModelCreator>.Instance.CreateModel();
                fx.mRigidbody.MovePosition(rightPS.transform.position);
                forceDirection.z = 1f;
                forceDirection.y = Random.Range(0.1f, 0.4f);
                forceDirection.x = Random.Range(-0.2f, 0.2f);
                force = Random.Range(2f, 4f);
                fx.mRigidbody.AddForce(forceDirection.normalized * force, ForceMode.Impulse);
            }
            
        }
    }
}
