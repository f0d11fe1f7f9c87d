/*
 * The base for pooled spawned objects. Each one registers with SpawnableManager when enabled and
 * unregisters when disabled. Every frame it destroys itself once it falls more than BackScope
 * behind the main camera on z.
 */
using UnityEngine;

public class Spawnable : PoolInstanceWithType
{
    protected Camera mainCamera;

    protected virtual void Start()
    {
        mainCamera = Camera.main;
    }

    protected virtual void Update()
    {
        // For example, with the camera at z 50 and BackScope 10, objects below z 40 are destroyed.
        if (transform.position.z < GetCameraZPos() - SingletonUnity<SpawnSetting>.Instance.BackScope)
        {
            Destroy();
        }
    }

    public virtual void DestroyWithFX()
    {
        Destroy();
    }

    protected virtual void OnEnable()
    {
        if (SingletonUnity<SpawnableManager>.Instance!=null)
        {
            SingletonUnity<SpawnableManager>.Instance.Register(this);
        }
    }

    protected virtual void OnDisable()
    {
        if (SingletonUnity<SpawnableManager>.Instance!=null)
        {
            SingletonUnity<SpawnableManager>.Instance.UnRegister(this);
        }
    }

    float GetCameraZPos()
    {
        return mainCamera.transform.position.z;
    }
}
