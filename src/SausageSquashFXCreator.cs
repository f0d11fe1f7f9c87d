/*
 * Declares the SausageSquashFX effect type and its pool. The pool sets mDefaultSize to 2 and loads
 * the prefab from Resources on wake, and CreateSausageDestroyFX returns a pooled instance.
 */
using UnityEngine;


public class SausageSquashFX : BaseFX
{

    
}



public class SausageSquashFXCreator : Pool<SausageSquashFX, SausageSquashFXCreator>
{
	private readonly string PrefabName = "FX/SausageSquashFX";

    protected override void OnAwake()
    {
        base.OnAwake();
        mDefaultSize = 2;
        InstancePrefab = Resources.Load<SausageSquashFX>(GameController.Instance.PrefabPathPrefix + PrefabName);
    }

    public SausageSquashFX CreateSausageDestroyFX()
    {
        return CreatePoolInstance ();
    }
}
