/*
 * Specializes Block for a block whose type field chooses cutting, burning or electric behaviour.
 * Hits play a type-specific sound and, on some hits, launch pooled pieces with random impulses
 * from SausageModelEmissionTS. Hits never switch its visual stage. When destroyed it plays its own
 * kill effect and throws machine parts and ground pieces tinted with the level material of its
 * starting value. Clearing the hit state also hides attackPsTS and stops the particle effect held
 * in sausageFX.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class DeathBlock : Block {
    public Transform SausageTS;
    private BaseFX sausageFX;
    public GameObject attackPsTS;

    /// <summary>
    /// Shared scratch vector for impulse directions. Each use writes all three components before
    /// normalizing.
    /// </summary>
    private Vector3 forceDirection = Vector3.up;

    private List<int> groundIndex = new List<int>();

    /// <summary>
    /// Compared with DeathBlockType.Cold, Heat and Electric to pick sounds and pieces. It is also
    /// passed as the model type to the machine part pool.
    /// </summary>
    public int type = 0;

    public Transform BurnSausage;

    /// <summary>
    /// 机制加工肉时，产生机制物件的位置
    /// </summary>
    public Transform SausageModelEmissionTS;
    /// <summary>
    /// 方块破碎时，产生机制物件的位置
    /// </summary>
    public Transform MachineModelEmissionTS;

    private Tween audioVolumeTween;
    private Tween audioCloseTween;
    private Tween audioFarawayTween;
    protected override void Awake() {
        base.Awake();
    }
    protected override void OnValueChange() {
        UpdateValueShow();
        UpdateBlockShow();
    }

    /// <summary>
    /// Empty override: hits leave the current stage shown.
    /// </summary>
    protected override void ChangeCollidedStage() {
    }

    protected override void PlayHitAnimation(SnakeBody snakeBody) {
        base.PlayHitAnimation(snakeBody);
    }

    /// <summary>
    /// When the hit period ends, also hides the attack particles and stops the sausage effect.
    /// </summary>
    protected override void ResetCollidedState() {
        base.ResetCollidedState();
        if (attackPsTS != null) {
            attackPsTS.SetActive(false);
        }
        DestroySausageFX();
    }

    /// <summary>
    /// Hides the burn and attack visuals left over from the instance's previous use.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();

        if (BurnSausage != null) {
            BurnSausage.gameObject.SetActive(false);
        }

        if (attackPsTS != null) {
            attackPsTS.SetActive(false);
        }

        audioCloseTween.Pause();
        audioFarawayTween.Pause();
    }
    protected override void OnDisable() {
        base.OnDisable();
        DestroySausageFX();
    }

    /// <summary>
    /// The type sound plays on every hit. The broken sound is added only when the snake is
    /// invincible or the block is emptied, and the base bump sounds never play.
    /// </summary>
    protected override void PlayCollisionEffect(SnakeBody snakeBody) {

        if (type == DeathBlockType.Cold) {//切割香肠
            SingletonUnity<Audio.AudioManager>.Instance.PlaySoundEffect(Audio.SoundType.CutSausage, 0.2f);
        } else if (type == DeathBlockType.Heat) {//烧烤香肠
            SingletonUnity<Audio.AudioManager>.Instance.PlaySoundEffect(Audio.SoundType.BurnSausage, 0.5f);
        } else if (type == DeathBlockType.Electric) {//电击香肠
            SingletonUnity<Audio.AudioManager>.Instance.PlaySoundEffect(Audio.SoundType.ElectricSausage, 0.8f);
        }

        if (snakeBody.Snake.Invincible) {
            SingletonUnity<Audio.AudioManager>.Instance.PlaySoundEffect(Audio.SoundType.DeathBlockBroken, 0.15f);
        } else {
            if (Value <= 0) {
                SingletonUnity<Audio.AudioManager>.Instance.PlaySoundEffect(Audio.SoundType.DeathBlockBroken, 0.15f);
            } else {
                return;
            }
        }
    }

    /// <summary>
    /// Restarts audioFarawayTween when the block leaves the screen; there is no matching
    /// EnterScreen override.
    /// </summary>
    protected override void ExitScreen() {
        audioFarawayTween.Restart();
    }
    protected override void PlayCollidedWithSnakeBodyFX(SnakeBody snakeBody, Vector3 contactPoint, Vector3 contactNormal) {
        base.PlayCollidedWithSnakeBodyFX(snakeBody, contactPoint, contactNormal);

        // The attack particles also respect the hasBlockFX quality switch.
        if (attackPsTS != null && hasBlockFX) {
            attackPsTS.SetActive(true);
        }

        Snake snake = null;
        snake = snakeBody.Snake;

        int collideCount = 0;
        if (snake != null) {
            collideCount = snake.CurrentCollidedCount;
        }

        // Pieces fly on hits 1, 4, 7 and so on of the snake's running count (count % 3 == 1, with
        // zero excluded).
        if (hasSausageModelFX && collideCount != 0 && collideCount % 3 == 1) {
            BaseFXModel model = null;
            float forceValue = 0;
            if (type == DeathBlockType.Cold) {//切割香肠
                // Cold launches one piece per show type, each with its own upward-tilted random
                // impulse of 3 to 5.
                int count = BaseFXModel.typeCount;
                for (int i = 0; i < count; i++) {
                    SausageCutFXModel fxModel = null;
                    fxModel = Pool<SausageCutFXModel, SausageCutFXModelCreator>.Instance.CreateModel();
                    fxModel.SetShowType(i);
                    forceDirection.y = 1;
                    float forceHorizontalRange = 0.5f;
                    forceDirection.x = Random.Range(-forceHorizontalRange, forceHorizontalRange);
                    forceDirection.z = Random.Range(-forceHorizontalRange, forceHorizontalRange);
                    forceValue = Random.Range(3f, 5f);

                    fxModel.mRigidbody.MovePosition(SausageModelEmissionTS.position);
                    fxModel.mRigidbody.AddForce(forceDirection.normalized * forceValue, ForceMode.Impulse);
                }
            } else if (type == DeathBlockType.Heat) {//烤香肠
                // Heat launches one piece pushed mostly along +Z, with a small upward tilt and a
                // force of 2 to 4.
                model = Pool<SausageBurnFXModel, SausageBurnFXModelCreator>.Instance.CreateModel();
                forceDirection.z = 1;
                float forceHorizontalRange = 0.5f;
                forceDirection.x = Random.Range(-forceHorizontalRange, forceHorizontalRange);
                forceDirection.y = Random.Range(0.1f, forceHorizontalRange);

                forceValue = Random.Range(2f, 4f);
            } else if (type == DeathBlockType.Electric) {//电击香肠
                model = Pool<SausageElectricFXModel, SausageElectricFXModelCreator>.Instance.CreateModel();
                forceDirection.z = -1;

                float forceHorizontalRange = 0.5f;
                float minVal = 0.1f;
                float maxVal = 0.7f;

                // Electric pushes along -Z and picks a side at random, keeping |x| between 0.1 and
                // 0.5 so the piece always drifts sideways.
                if (Random.Range(0, 2) == 0) {
                    forceDirection.x = Random.Range(-forceHorizontalRange, -minVal);
                } else {
                    forceDirection.x = Random.Range(minVal, forceHorizontalRange);
                }
                forceDirection.y = Random.Range(0.1f, maxVal);

                forceValue = Random.Range(2f, 5f);
            }

            // Cold pieces are launched inside their loop, so model stays null for that type.
            if (model != null) {
                model.mRigidbody.MovePosition(SausageModelEmissionTS.position);
                model.mRigidbody.AddForce(forceDirection.normalized * forceValue, ForceMode.Impulse);
            }

            // Emission rate is one particle per collision interval. A zero interval falls back to
            // 0.1 seconds, which gives 10 per second.
            if (sausageFX != null) {
                sausageFX.transform.position = SausageTS.position;
                float interval = snakeBody.Snake.GetCollidedInterval();
                if (interval == 0) {
                    interval = 0.1f;
                }
                float rate = 1.0f / interval;
                sausageFX.ps.emissionRate = rate;
            }
        }
    }

    /// <summary>
    /// Stops emission and lets the effect linger one second before it is pooled. This is skipped if
    /// the effect is already back in the pool.
    /// </summary>
    private void DestroySausageFX() {
        if (sausageFX != null && !sausageFX.IsDestroyInPool) {
            sausageFX.ps.Stop();
            sausageFX.DestroyAfterSeconds(1);
        }
        sausageFX = null;
    }

    /// <summary>
    /// Ignores the value argument. The kill effect has no level, and the parts are tinted by
    /// CurrentMaxValue rather than by the remaining value.
    /// </summary>
    protected override void PlayDestroyFX(int value) {
        if (!QualityManager.IsBannedEffect(EffectType.BlockDestroyEffect)) {
            SingletonUnity<FXManager>.Instance.PlayFX(FXType.KillDeathBlock, mTransform.position, -1); //目前不用指定等级
        }
        if (!hasMachineModelFX) {
            return;
        }

        float horizontalRange = 0.5f;
        float forceValue = 0;
        forceDirection.y = 1;
        forceDirection.x = Random.Range(-horizontalRange, horizontalRange);
        forceDirection.z = Random.Range(-horizontalRange, horizontalRange);
        forceValue = Random.Range(3f, 5f);

        Material material = null;
        // Kept at least 1, so level 0 is never requested.
        int maxValue = CurrentMaxValue <= 0 ? 1 : CurrentMaxValue;

        if (SingletonUnity<BlockManager>.Instance != null) {
            material = SingletonUnity<BlockManager>.Instance.GetLevelMaterial(maxValue);
        }

        MachinePartModel model = null;


        // One piece per model the pool lists for this type, each launched from
        // MachineModelEmissionTS with a random impulse of 3 to 5.
        int count = Pools<MachinePartModel, MachinePartModelCreator>.Instance.GetBlockModelCount(type);
        for (int i = 0; i < count; i++) {
            model = Pools<MachinePartModel, MachinePartModelCreator>.Instance.CreateMachinePartModel(type, i);
            if (model != null) {
                forceDirection.y = 1;
                forceDirection.x = Random.Range(-horizontalRange, horizontalRange);
                forceDirection.z = Random.Range(-horizontalRange, horizontalRange);
                forceValue = Random.Range(3f, 5f);
                model.mRigidbody.MovePosition(MachineModelEmissionTS.position);
                model.mRigidbody.AddForce(forceDirection.normalized * forceValue, ForceMode.Impulse);

                // Without a BlockManager the part is reset to its default material.
                if (material == null) {
                    model.ResetMaterial();
                } else {
                    model.ChangeMaterial(material);
                }

                model = null;
            }
        }

        int groundTypeCount = Pools<MachinePartModel, MachinePartModelCreator>.Instance.GetGroundTypeCount();
        // One to three ground pieces (integer Random.Range excludes 4), each of a random ground
        // type.
        int groundCount = Random.Range(1, 4);
        for (int i = 0; i < groundCount; i++) {
            model = Pools<MachinePartModel, MachinePartModelCreator>.Instance.CreateMachinePartGround(Random.Range(0, groundTypeCount));
            if (model != null) {
                forceDirection.y = 1;
                forceDirection.x = Random.Range(-horizontalRange, horizontalRange);
                forceDirection.z = Random.Range(-horizontalRange, horizontalRange);
                forceValue = Random.Range(3f, 5f);
                model.mRigidbody.MovePosition(MachineModelEmissionTS.position);
                model.mRigidbody.AddForce(forceDirection.normalized * forceValue, ForceMode.Impulse);

                if (material == null) {
                    model.ResetMaterial();
                } else {
                    model.ChangeMaterial(material);
                }

                model = null;
            }
        }
    }
}
