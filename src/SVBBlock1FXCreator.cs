/*
 * Pooled creator for SVBBlock1FX, which only loads its prefab; the size is left to the base pool
 * and no quality ban applies.
 */
using UnityEngine;

public class SVBBlock1FXCreator : Pool<SVBBlock1FX, SVBBlock1FXCreator>
{
    private readonly string PrefabName = "FX/SVBBlock1FX";

    public SVBBlock1FXCreator() { }

    protected override void OnAwake()
    {
        base.OnAwake();
         InstancePrefab = Resources.Load<SVBBlock1FX>(GameController.Instance.PrefabPathPrefix + PrefabName);
    }

    public SVBBlock1FX CreateFX()
    {
        return CreatePoolInstance();
    }
}
