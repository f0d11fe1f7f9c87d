using UnityEngine;
using DG.Tweening;

/// <summary>
/// 实例化物体的基类。
/// 继承该基类，作为实例化对象脚本的基类。
/// </summary>
public class PoolInstance : MonoBehaviour 
{

    /// <summary>
    /// Set true by the pool when the instance is stored and false when it is handed out again, so
    /// callers can tell a parked instance from a live one.
    /// </summary>
    public bool IsDestroyInPool { get; set; }        // 是否已在对象池中被销毁
    /// <summary>
    /// 销毁时的回调函数
    /// </summary>
    public delegate void DestroyPoolInstanceHandler();
    public event DestroyPoolInstanceHandler OnDestroyPoolInstance; // 销毁时事件
    // 所在的对象池
    private PoolBase mPool;

    public void DestroyPoolInstance()
    {
        // Without a pool, for example an instance placed in a scene directly, there is nothing to
        // return to, so the GameObject is destroyed outright.
        if (mPool != null)
        {
            // Handlers run before the pool parks the object, while it is still in its live state.
            if (OnDestroyPoolInstance != null)
                OnDestroyPoolInstance(); 
            mPool.DestroyPoolInstance(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 创建(实例化)后初始化
    /// 模板方法
    /// </summary>
    public virtual void InitInstance()
    {
    }

    /// <summary>
    /// 放回池子后恢复
    /// 模板方法
    /// </summary>
    public virtual void RecycleInstance() 
    {
    }

    /// <summary>
    /// 销毁，放回池子
    /// 模板方法
    /// </summary>
    public virtual void Destroy()
    {
        DestroyPoolInstance();
    }

    /// <summary>
    /// 指定对象池
    /// </summary>
    /// <param name="pool">对象池</param>
    public void SetPool(PoolBase pool)
    {
        mPool = pool;
    }
}
