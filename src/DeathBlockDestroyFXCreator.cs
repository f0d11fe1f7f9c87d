/*
 * Multi-prefab pool creator for DeathBlockDestroyFX, which collects numbered prefab variants on
 * awake.
 */
using UnityEngine;

public class DeathBlockDestroyFXCreator : Pools<DeathBlockDestroyFX, DeathBlockDestroyFXCreator>
{
    private readonly string prefabName = "FX/DeathBlockDestroyFX";

    public DeathBlockDestroyFXCreator() { }

    protected override void OnAwake()
    {
        base.OnAwake();

        // The size starts at 5 and drops to 0 when the block destroy effect is banned.
        this.mDefaultSize = 5;
        if (QualityManager.IsBannedEffect(EffectType.BlockDestroyEffect))
        {
            mDefaultSize = 0;
        } 
        // Loads the name with suffix 0, 1, 2 and so on until a load returns null: if variants 0
        // and 1 exist but 2 does not, the list holds two, and a gap ends the scan early.
        int count = 0;
        while(true)
        {
            DeathBlockDestroyFX fx = Resources.Load<DeathBlockDestroyFX>(GameController.Instance.PrefabPathPrefix + prefabName+count.ToString());
            if(fx == null)
                break;
            this.InstancePrefabList.Add(fx);
            count++;
        }
    }

    public DeathBlockDestroyFX CreateDeathBlockDestroyFX()
    {
        // Only type 0, the first variant found, is created here.
        return CreatePoolInstanceType(0);
    }
}
