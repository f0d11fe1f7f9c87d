/*
 * Pool for SnowDropFX. OnAwake loads the prefab from Resources under GameController's path prefix,
 * and CreateSnowDropFX returns an instance taken from the pool.
 */
using UnityEngine;

public class SnowDropFXCreator : Pool<SnowDropFX,SnowDropFXCreator>
{
    private readonly string PrefabName = "FX/SnowDropFX";

    protected override void OnAwake()
    {
        base.OnAwake();
        InstancePrefab = Resources.Load<SnowDropFX>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + PrefabName);
    }

    public SnowDropFX CreateSnowDropFX()
    {
        return CreatePoolInstance();
    }
}
