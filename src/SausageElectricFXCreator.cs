/*
 * Declares the SausageElectricFX effect type and its pool. The pool sets mDefaultSize to 2 and
 * loads the prefab from Resources on wake, and CreateSausageDestroyFX returns a pooled instance.
 */
using UnityEngine;

public class SausageElectricFX : BaseFX
{

    
}


public class SausageElectricFXCreator : Pool<SausageElectricFX, SausageElectricFXCreator>
{
	private readonly string PrefabName = "FX/SausageElectricFX";

    protected override void OnAwake()
    {
        base.OnAwake();
        mDefaultSize = 2;
        // The load path is the game controller's prefix followed by the name above.
        InstancePrefab = Resources.Load<SausageElectricFX>(GameController.Instance.PrefabPathPrefix + PrefabName);
    }

    public SausageElectricFX CreateSausageDestroyFX()
    {
        return CreatePoolInstance ();
    }
}
