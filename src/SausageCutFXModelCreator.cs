/*
 * Single-prefab pool for the cut effect model, with the prefab loaded at awake from the game
 * controller's path prefix and a default size of 0 when sausage models are banned.
 */
using UnityEngine;

/// <summary>
/// sausage cut fx models
/// </summary>
public class SausageCutFXModelCreator : Pool<SausageCutFXModel, SausageCutFXModelCreator> {
    private readonly string mPrefabName = "FX/CutSausage/CutSausageModel";

    protected override void OnAwake() {
        base.OnAwake();
        mDefaultSize = 1;
        if (QualityManager.IsBannedEffect(EffectType.SausageModel)) {
            mDefaultSize = 0;
        }
        InstancePrefab = Resources.Load<SausageCutFXModel>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + mPrefabName);
    }

    public SausageCutFXModel CreateModel() {
        return CreatePoolInstance();
    }
}
