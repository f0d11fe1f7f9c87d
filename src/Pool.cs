/*
 * Generic object pool, one singleton per pool subclass T, which reuses deactivated instances of a
 * prefab. Awake keeps the first pool as the instance, runs OnAwake, then prewarms the pool with
 * mDefaultSize instances. CreatePoolInstance pops a stored instance or makes a new one and
 * activates it under the pool. DestroyPoolInstance deactivates an instance, resets it under the
 * pool and pushes it onto the stack for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pool<InstanceType, T> : PoolBase where InstanceType : PoolInstance where T : Pool<InstanceType, T> {
    /// <summary>
    /// Static per closed generic type, so each Pool subclass has its own singleton.
    /// </summary>
    private static Pool<InstanceType, T> mInstance;
    public static T Instance {
        get {
            // Null until the first pool of this type has run Awake.
            return mInstance as T;
        }
    }
 
    [HideInInspector]
    public InstanceType InstancePrefab;
 
    private Stack<InstanceType> mStore;
 
    protected int mDefaultSize = 5;
 
    public void InitPool() {
        mStore = new Stack<InstanceType>();
 
        for(int i = 0; i < mDefaultSize; i++) {
            // Each new instance has its Destroy called right away; DestroyPoolInstance is what
            // pushes instances onto mStore.
            GeneratePoolInstance().Destroy();
        }
    }
 
    protected virtual void Awake() {
        if(mInstance == null) {
            mInstance = this;
            // OnAwake runs before InitPool so a subclass can set InstancePrefab or mDefaultSize
            // first.
            OnAwake();
            InitPool();
        } else {
            // Destroys only this pool component on a duplicate, not its GameObject.
            Destroy(this);
        }
    }
 
    protected virtual void OnAwake() {
        // do initiailization here;
    }
 
    protected InstanceType CreatePoolInstance() {
        InstanceType instance;
 
        if(mStore.Count <= 0) {
            instance = GeneratePoolInstance();
        } else {
            instance = mStore.Pop();
        }
 
        instance.gameObject.SetActive(true);
        instance.IsDestroyInPool = false;
        // With worldPositionStays false the instance keeps its local transform values under the
        // pool.
        instance.transform.SetParent(transform, false);
 
        return instance;
    }
 
    private InstanceType GeneratePoolInstance() {
        InstanceType instance = Instantiate(InstancePrefab);
       
        if(instance == null) {
            Debug.LogWarning("create instance failure");
            return null;
        }
        instance.SetPool(this);

        return instance;
    }
 
    public override void DestroyPoolInstance(PoolInstance poolInstance) {
        poolInstance.gameObject.SetActive(false);
        poolInstance.IsDestroyInPool = true;
        poolInstance.transform.SetParent(transform);
        // The local position and rotation are reset so a reused instance starts from the pool's
        // origin.
        poolInstance.transform.localPosition = Vector3.zero;
        poolInstance.transform.localRotation = Quaternion.identity;
        mStore.Push(poolInstance as InstanceType);
    }
}
 
public abstract class PoolBase : MonoBehaviour {
    /// <summary>
    /// Destroys the pooled instance.
    /// </summary>
    /// <param name="poolInstance">Pool instance.</param>
    public abstract void DestroyPoolInstance(PoolInstance poolInstance);
}
