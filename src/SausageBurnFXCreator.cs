/*
 * Declares the SausageBurnFX effect type and its pool. The pool sets mDefaultSize to 2 and loads
 * the prefab from Resources on wake, and CreateSausageDestroyFX returns a pooled instance.
 */
using UnityEngine;

public class SausageBurnFX : BaseFX
{

    
}


public class SausageBurnFXCreator : Pool<SausageBurnFX, SausageBurnFXCreator>
{
	private readonly string PrefabName = "FX/SausageBurnFX";

    protected override void OnAwake()
    {
        base.OnAwake();
        mDefaultSize = 2;
        InstancePrefab = Resources.Load<SausageBurnFX>(GameController.Instance.PrefabPathPrefix + PrefabName);
    }

    public SausageBurnFX CreateSausageDestroyFX()
    {
        return CreatePoolInstance ();
    }
}
