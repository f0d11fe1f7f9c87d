/*
 * Pooled creator for BlockDestroyFX, which loads the prefab on awake and shares the block destroy
 * effect's quality ban.
 */
using UnityEngine;

public class BlockDestroyFXCreator : Pool<BlockDestroyFX, BlockDestroyFXCreator>
{
    private readonly string PrefabName = "FX/BlockDestroyFX";

    public BlockDestroyFXCreator() { }

    protected override void OnAwake()
    {
        base.OnAwake();

        // mDefaultSize keeps the base pool's value unless this effect is banned.
        if (QualityManager.IsBannedEffect(EffectType.BlockDestroyEffect))
        {
            mDefaultSize = 0;
        }

        InstancePrefab = Resources.Load<BlockDestroyFX>(GameController.Instance.PrefabPathPrefix + PrefabName);
    }

    public BlockDestroyFX CreateBlockDestroyFX()
    {
        return CreatePoolInstance();
    }
}
