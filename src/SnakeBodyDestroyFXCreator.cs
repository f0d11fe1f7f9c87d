/*
 * Declares the SnakeBodyDestroyFX effect type and its pool. The pool loads the prefab from
 * Resources on wake and leaves mDefaultSize at whatever the base sets, and
 * CreateSnakeBodyDestroyFX returns a pooled instance.
 */
using UnityEngine;

public class SnakeBodyDestroyFX : BaseFX
{

    
}


public class SnakeBodyDestroyFXCreator : Pool<SnakeBodyDestroyFX, SnakeBodyDestroyFXCreator>
{
	private readonly string PrefabName = "FX/SnakeBodyDestroyFX";

    protected override void OnAwake()
    {
        base.OnAwake();
        InstancePrefab = Resources.Load<SnakeBodyDestroyFX>(GameController.Instance.PrefabPathPrefix + PrefabName);
    }

    public SnakeBodyDestroyFX CreateSnakeBodyDestroyFX()
    {
        return CreatePoolInstance ();
    }
}
