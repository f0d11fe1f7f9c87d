/*
 * Pooled creator for ClipSausageFX. The default size is 2, or 0 when the quality settings ban the
 * block effect.
 */
using UnityEngine;

public class ClipSausageFXCreator : Pool<ClipSausageFX, ClipSausageFXCreator>
{
    private readonly string PrefabName = "FX/ClipSausageFX";

    public ClipSausageFXCreator() { }

    protected override void OnAwake()
    {
        base.OnAwake();

        mDefaultSize = 2;
        if (QualityManager.IsBannedEffect(EffectType.BlockEffect))
        {
            mDefaultSize = 0;
        }

        // The prefab path is the game's prefix followed by the fixed name.
        InstancePrefab = Resources.Load<ClipSausageFX>(GameController.Instance.PrefabPathPrefix + PrefabName);
    }

    public ClipSausageFX CreateClipSausageFX()
    {
        return CreatePoolInstance();
    }
}
