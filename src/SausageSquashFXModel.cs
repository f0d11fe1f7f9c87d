/*
 * Defines a pooled squash-model effect and its creator. The creator loads the current theme's
 * prefab, keeps a default pool size of 1, and uses 0 when QualityManager bans the SausageModel
 * effect. CreateModel takes an instance from the pool.
 */
using UnityEngine;

public class SausageSquashFXModel : BaseFXModel
{
    public SausageSquashFXModel()
    {

    }
}

public class SausageSquashFXModelCreator : Pool<SausageSquashFXModel, SausageSquashFXModelCreator>
{
    private readonly string mPrefabName = "FX/SquashSausage/SquashSausageModel";

    protected override void OnAwake()
    {
        base.OnAwake();
        mDefaultSize = 1;
        if (QualityManager.IsBannedEffect(EffectType.SausageModel))
        {
            mDefaultSize = 0;
        }
        // The prefab path depends on GameController's theme prefix.
        InstancePrefab = Resources.Load<SausageSquashFXModel>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + mPrefabName);
    }

    public SausageSquashFXModel CreateModel()
    {
        return CreatePoolInstance();
    }
}
