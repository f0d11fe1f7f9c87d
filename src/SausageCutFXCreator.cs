/*
 * Declares the SausageCutFX effect type and its pool. The pool sets mDefaultSize to 2 and loads
 * the prefab from Resources on wake, and CreateSausageDestroyFX returns a pooled instance.
 */
using UnityEngine;

public class SausageCutFX : BaseFX
{

    
}


public class SausageCutFXCreator : Pool<SausageCutFX, SausageCutFXCreator>
{
	private readonly string PrefabName = "FX/SausageCutFX";

    protected override void OnAwake()
    {
        base.OnAwake();
        mDefaultSize = 2;
        InstancePrefab = Resources.Load<SausageCutFX>(GameController.Instance.PrefabPathPrefix + PrefabName);
    }

    public SausageCutFX CreateSausageDestroyFX()
    {
        return CreatePoolInstance ();
    }
}
