/*
 * Declares a screen effect whose particle lifetime can be randomized, and a pool that loads its
 * prefab on wake. The pool's default size depends on the quality settings.
 */
using UnityEngine;

public class SausageScreenFX : BaseFX
{

    /// <summary>
    /// Sets the particle start lifetime to a random value from 0.3 to 0.6 seconds.
    /// </summary>
    public void Random()
    {
        ps.startLifetime = UnityEngine.Random.Range(0.3f, 0.6f);
    }
}


public class SausageScreenFXCreator : Pool<SausageScreenFX, SausageScreenFXCreator>
{
	private readonly string PrefabName = "FX/SausageScreenFX";

    protected override void OnAwake()
    {
        base.OnAwake();
        mDefaultSize = 2;
        // When screen effects are banned, mDefaultSize drops from 2 to 0, but the prefab is still
        // loaded.
        if (QualityManager.IsBannedEffect(EffectType.ScreenEffect))
        {
            mDefaultSize = 0;
        }

        InstancePrefab = Resources.Load<SausageScreenFX>(GameController.Instance.PrefabPathPrefix + PrefabName);
    }

    public SausageScreenFX CreateSausageDestroyFX()
    {
        return CreatePoolInstance ();
    }
}
