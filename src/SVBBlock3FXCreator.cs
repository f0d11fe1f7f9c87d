/*
 * Pool for SVBBlock3FX that loads its prefab from Resources when it wakes and hands out pooled
 * instances through CreateFX.
 */
using UnityEngine;

public class SVBBlock3FXCreator : Pool<SVBBlock3FX, SVBBlock3FXCreator>
{
   
    private readonly string PrefabName = "FX/SVBBlock3FX";
   

    protected override void OnAwake()
    {
        base.OnAwake();

        InstancePrefab = Resources.Load<SVBBlock3FX>(GameController.Instance.PrefabPathPrefix + PrefabName);
    }

    public SVBBlock3FX CreateFX()
    {
        return CreatePoolInstance();
    }

}
