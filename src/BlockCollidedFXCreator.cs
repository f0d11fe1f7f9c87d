/*
 * Pooled creator for BlockCollidedFX, which loads its prefab from the game's prefab path prefix on
 * awake and hands out instances on request.
 */
using UnityEngine;

public class BlockCollidedFXCreator : Pool<BlockCollidedFX, BlockCollidedFXCreator>
{
    private readonly string PrefabName = "FX/BlockCollidedFX";

    public BlockCollidedFXCreator() { }

    protected override void OnAwake()
    {
        base.OnAwake();

        // The default size is 2, or 0 when the quality settings ban this effect.
        mDefaultSize = 2;
        if (QualityManager.IsBannedEffect(EffectType.BlockCollidedEffect))
        {
            mDefaultSize = 0;
        }

        InstancePrefab = Resources.Load<BlockCollidedFX>(GameController.Instance.PrefabPathPrefix + PrefabName);
    }

    public BlockCollidedFX CreateBlockCollidedFX()
    {
        return CreatePoolInstance();
    }
}
