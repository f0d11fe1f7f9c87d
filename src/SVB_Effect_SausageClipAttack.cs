/*
 * Effect driven by animation for a clipping attack. PlayClipFX plays two scissor sounds,
 * broadcasts the clip message, places a pooled clip effect at the block if block effects are
 * allowed, then launches one pooled sausage piece per show type with a random upward impulse. The
 * quality checks run once in Awake and decide which visual parts play. ReadyClip only broadcasts
 * its message.
 */
using UnityEngine;
using MonsterLove.StateMachine;

public class SVB_Effect_SausageClipAttack : MonoBehaviour
{

    public BlockAnimationController controller;
    public Transform fxModelEmission;

    /// <summary>
    /// Cached from the controller on enable. It stays null if no controller is assigned, and then
    /// the clip effect is not moved to the block.
    /// </summary>
    private Block block;

    private float force;

    private Vector3 forceDirection = Vector3.zero;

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

    void OnEnable()
    {
        if (controller != null)
        {
            block = controller.block;
        }
    }

    public void PlayClipFX()
    {
        SingletonUnity<Audio.AudioManager>.Instance.PlaySoundEffect(Audio.SoundType.ScissorsSausage, 0.5f);
        SingletonUnity<Audio.AudioManager>.Instance.PlaySoundEffect(Audio.SoundType.ScissorsSausage1, 0.5f);

        Messenger.Broadcast(MsgType.OnScissorBlockClip);

        if (HasFX)
        {
            ClipSausageFX fx = Pool<ClipSausageFX, ClipSausageFXCreator>.Instance.CreateClipSausageFX();
            if (block != null)
            {
                fx.transform.position = block.mTransform.position;
            }
        }

        // The sounds and the message above still fire when model pieces are banned; only the
        // pieces are skipped.
        if (!HasSausageModelFX)
        {
            return;
        }

        float originalForce = 0;
        

        for (int i = 0, count = BaseFXModel.typeCount; i < count; i++)
        {
            SausageCutFXModel model = null;

            model = Pool<SausageCutFXModel, SausageCutFXModelCreator>.Instance.CreateModel();
            model.SetShowType(i);

            // Direction is y = 1 with x and z each in [-0.5, 0.5]. After normalizing, pieces fly
            // mostly upward and tilt at most about 35 degrees, at x = z = 0.5.
            forceDirection.y = 1;
            float randomX = 0.5f;
            forceDirection.x = Random.Range(-randomX, randomX);
            forceDirection.z = Random.Range(-randomX, randomX);
            originalForce = Random.Range(3f, 5f);
            // Each piece is moved to the emission point before its impulse of 3 to 5 is applied.
            model.mRigidbody.MovePosition(fxModelEmission.position);
            model.mRigidbody.AddForce(forceDirection.normalized * originalForce, ForceMode.Impulse);
            
        }
    }

    public void ReadyClip()
    {
        Messenger.Broadcast(MsgType.OnScissorBlockReadyClip);
    }
}
