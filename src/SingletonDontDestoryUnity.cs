/*
 * Base for MonoBehaviour singletons that survive scene loads. The first instance to Awake claims
 * the static slot, sets Exists and IsInit, and is kept across loads; any later copy destroys its
 * whole GameObject and stays uninitialised. OnDestroy clears the slot only for the registered
 * instance, so destroyed duplicates leave it intact.
 */
using UnityEngine;

/// <summary>
/// 设计思想：本地方法除了实例化和赋值，没任何意义，实例化并赋值为了确保
/// 在别的类中拖放时不会出错（因为始终保留一份实例引用）；如果有不同则销毁；
/// 这样的话别的类引用单例的Instance实例即可。应弄懂编辑器和运行时的概念，
/// 两者情景不同，所以有此种设计。删除类的情形是此时此类不为空，则代表别的类
/// 有此类，而且已经被初始化完成，所以应该用if(instance!=null){Destroy(this);}。
/// 能成功执行的代码必须是游戏刚开始，此时Instance为空，
/// 则实例就是它本身，否则直接删除它本身。
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonDontDestoryUnity<T> : MonoBehaviour where T:SingletonDontDestoryUnity<T>
{
	/// <summary>
	/// Static per closed generic type, so each subclass T gets its own slot.
	/// </summary>
	private static SingletonDontDestoryUnity<T> mInstance;
    private bool mIsInit = false;
	public static T Instance
	{
		get
		{
			return mInstance as T;
		}
	}

    public static bool Exists
    {
        // 自动属性
        get;
        private set;
    }

    public bool IsInit
    {
        get 
        {
            return mIsInit;
        }
    }

    // 初始化，实例化并赋值，
	protected virtual void Awake()
	{
        // 如果已经存在单例实例，那么则销毁（不会破坏原本的实例对象）
        if (mInstance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        Exists = false;
        // 唯一实例
        mInstance = this;
        Exists = true;
        DontDestroyOnLoad(this.gameObject);
        mIsInit = true;
	}

	// 销毁，当销毁时，如果当前实例等于本类，消除实例引用
	protected virtual void OnDestroy()
	{
		if (mInstance == this)
		{
            Exists = false;
			mInstance = null;
		}
	}
}
