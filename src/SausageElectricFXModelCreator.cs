/*
 * Single-prefab pool for the electric effect model; unlike the burn and cut pools it loads from
 * the fixed "Prefab/Sausage/" prefix, and its default size is 0 when sausage models are banned.
 */
using UnityEngine;

/// <summary>
/// sausage electric fx models
/// </summary>
public class SausageElectricFXModelCreator : Pool<SausageElectricFXModel, SausageElectricFXModelCreator> {
    private readonly string mPrefabName = "FX/ElectricSausage/ElectricSausageModel";

    protected override void OnAwake() {
        base.OnAwake();
        mDefaultSize = 1;
        if (QualityManager.IsBannedEffect(EffectType.SausageModel)) {
            mDefaultSize = 0;
        }
        InstancePrefab = Resources.Load<SausageElectricFXModel>("Prefab/Sausage/" + mPrefabName);
    }

    public SausageElectricFXModel CreateModel() {
        return CreatePoolInstance();
    }
}
