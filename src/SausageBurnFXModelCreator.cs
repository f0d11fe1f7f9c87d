/*
 * Single-prefab pool for the burn effect model, with the prefab loaded at awake from the game
 * controller's path prefix and a default size of 0 when sausage models are banned.
 */
using UnityEngine;

/// <summary>
/// sausage burn fx models
/// </summary>
public class SausageBurnFXModelCreator : Pool<SausageBurnFXModel, SausageBurnFXModelCreator> {
    private readonly string mPrefabName = "FX/BurnSausage/BurnSausageModel";

    protected override void OnAwake() {
        base.OnAwake();
        mDefaultSize = 1;
        if (QualityManager.IsBannedEffect(EffectType.SausageModel)) {
            mDefaultSize = 0;
        }
        InstancePrefab = Resources.Load<SausageBurnFXModel>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + mPrefabName);
    }

    public SausageBurnFXModel CreateModel() {
        return CreatePoolInstance();
    }
}
