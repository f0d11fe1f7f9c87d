/*
 * Keeps one stack of parked instances per prefab in InstancePrefabList and acts as a singleton for
 * each subclass. Awake builds and pre-fills the stacks. CreatePoolInstanceType pops an instance or
 * makes a new one, and DestroyPoolInstance parks an instance on the stack given by its Type, which
 * GenerateInstanceType sets to the prefab index. MoveOnDestroy picks the parking mode: either
 * moving objects away and using the recycle and init hooks, or simply deactivating them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 对象池
/// </summary>
public class Pools<InstanceType, T> : PoolBase where InstanceType : PoolInstanceWithType where T : Pools<InstanceType, T>
{
    /// <summary>
    /// Static fields are separate for each closed generic type, so each subclass gets its own
    /// singleton.
    /// </summary>
    private static Pools<InstanceType, T> mInstance = null;

    /// <summary>
    /// 池子实例化对象的预设列表
    /// </summary>
    [HideInInspector]
    public List<InstanceType> InstancePrefabList = new List<InstanceType>();

    /// <summary>
    /// 每个预设的默认存储个数
    /// </summary>
    protected Dictionary<int, int> prefabDefaultSizeDic = new Dictionary<int, int>();

    /// <summary>
    /// 单例输出;
    /// </summary>
    public static T Instance
    {
        get
        {
            // Null until the first Awake has run.
            return mInstance as T;
        }
    }

    /// <summary>
    /// Local offset from the pool where parked instances sit when MoveOnDestroy is set.
    /// </summary>
    protected Vector3 MoveToPosition = new Vector3(0, 0, 10000);

    protected bool MoveOnDestroy = false;

    protected virtual void Awake()
    {
        if (mInstance == null)
        {
            // Only the first pool of this type becomes the singleton; a later duplicate removes
            // just this component and leaves its GameObject in place.
            mInstance = this;
            // OnAwake runs before InitPool, so subclasses can fill prefabDefaultSizeDic or change
            // mDefaultSize there.
            OnAwake();
            InitPool();
        }
        else
        {
            Destroy(this);
        }
    }

    protected virtual void OnAwake()
    {

    }

    private int mTypeCount = 0;
    // 缓存
    private Stack<InstanceType>[] mStore;
    // 默认存储个数
    protected int mDefaultSize = 10;
    // 保留长度
    protected int mRemainSize = 0;

    /// <summary>
    /// 初始化对象池
    /// </summary>
    public void InitPool()
    {
        // 初始化预设个数
        mTypeCount = InstancePrefabList.Count;

        // 新建缓存区
        mStore = new Stack<InstanceType>[mTypeCount];
        // 建立对象池
        for (int index = 0; index < mTypeCount; ++index)
        {
            mStore[index] = new Stack<InstanceType>();

            // 生成一定数量的实例,放入对象池
            int size = mDefaultSize;
            // Per-prefab override of the fill count; for example, three prefabs with the
            // dictionary holding {1: 4} start with 10, 4 and 10 instances.
            if(prefabDefaultSizeDic.ContainsKey(index))
            {
                size = prefabDefaultSizeDic[index];
            }

            for (int i = 0; i < size; ++i)
            {
                // New instances are parked through DestroyPoolInstance, so they start deactivated
                // or moved away like any returned instance.
                DestroyPoolInstance(GenerateInstanceType(index));
            }
        }
    }

    /// <summary>
    /// 当开始添加对象到对象池后,补充对象池通过此方法补充对象池
    /// </summary>
    /// <param name="index">补充的预设下标</param>
    /// <param name="count">补充的个数</param>
    public void SupplementPool(int index, int count)
    {
        // Indexes at or past the prefab count are ignored.
        if (index >= mTypeCount)
        {
            return;
        }

        for (int i = 0; i < count; ++i)
        {
            DestroyPoolInstance(GenerateInstanceType(index));
        }
    }

    /// <summary>
    /// 释放对象池
    /// </summary>
    /// <param name="index">对象池下标</param>
    public void ReleasePool(int index)
    {
        // Trims the stack down to mRemainSize (0 by default) and destroys the surplus; instances
        // that are currently handed out are not touched.
        while (mStore[index].Count > mRemainSize)
        {
            Destroy(mStore[index].Pop().gameObject);
        }
    }

    /// <summary>
    /// 获取对象池的数量
    /// </summary>
    /// <param name="index">对象池的下标</param>
    /// <returns>对象数量</returns>
    public int GetPoolSize(int index)
    {
        if (index >= mTypeCount)
        {
            // -1 marks an index beyond the prefab list.
            return -1;
        }

        return mStore[index].Count;
    }

    /// <summary>
    /// 创建一个实例,内部调用
    /// </summary>
    /// <param name="index">预设的下标</param>
    /// <returns>实例化好的对象</returns>
    protected InstanceType CreatePoolInstanceType(int index)
    {
        if (index >= mTypeCount)
        {
            return null;
        }

        InstanceType instance;
        // 该类型不足,从实例化一个
        if (mStore[index].Count <= 0)
        {
            // An empty stack grows the pool by one fresh instance instead of failing.
            instance = GenerateInstanceType(index);
        }
        else
        {
            instance = mStore[index].Pop();
        }

        // 设置对象属性
        if (MoveOnDestroy)
        {
            // In move mode the object stayed active while parked, so taking it only resets its
            // world position and runs the InitInstance hook.
            instance.transform.position = Vector3.zero;
            instance.InitInstance();
        }
        else
        {
            // In this mode the object is only reactivated; InitInstance runs only in move mode.
            instance.gameObject.SetActive(true); // 激活对象
        }
        instance.IsDestroyInPool = false;
        instance.transform.SetParent(transform,false);

        return instance;
    }

    /// <summary>
    /// 实例化新对象
    /// </summary>
    /// <param name="index">预设的下标</param>
    /// <returns>实例化好的对象</returns>
    public InstanceType GenerateInstanceType(int index)
    {
        if (index >= mTypeCount)
        {
            return null;
        }

        InstanceType instance = Instantiate(InstancePrefabList[index]);

        if (instance != null)
        {
            // Type records the prefab index so DestroyPoolInstance can push the instance onto the
            // matching stack.
            instance.Type = index;
            instance.SetPool(this);
            return instance;
        }
        else
        {
            Debug.LogWarning("Create instance failure");
            return null;
        }

    }

    /// <summary>
    /// 销毁实例,使整个个实例放回池里。
    /// </summary>
    /// <param name="_poolInstance">池中的实例</param>
    public override void DestroyPoolInstance(PoolInstance _poolInstance)
    {
        PoolInstanceWithType pi = _poolInstance as PoolInstanceWithType;
        if (pi == null)
        {
            // Instances without a Type have no stack, so they are destroyed outright.
            Destroy(_poolInstance.gameObject);
            return;
        }
        pi.IsDestroyInPool = true;
        pi.transform.SetParent(transform);
        pi.transform.localPosition = Vector3.zero;
        pi.transform.localRotation = Quaternion.identity;

        if (MoveOnDestroy)
        {
            // RecycleInstance runs before the move, so the hook sees the object at the pool's
            // origin with its rotation reset.
            pi.RecycleInstance();
            pi.transform.localPosition = MoveToPosition;
        }
        else
        {
            pi.gameObject.SetActive(false);
        }

        int index = pi.Type;
        // Pushes the instance onto the stack of the prefab it was made from.
        mStore[index].Push(pi as InstanceType);
	}

    /// <summary>
    /// 清空池子
    /// </summary>
    public void StoreClear()
    {
        // Destroys every parked instance; the stacks stay allocated, so SupplementPool can refill
        // them.
        for (int i = 0; i < mStore.Length; ++i)
        {
            while (mStore[i].Count > 0)
            {
                Destroy(mStore[i].Pop().gameObject);
            }
            mStore[i].Clear();
        }
    }
}
