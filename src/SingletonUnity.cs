/*
 * Base for per-scene MonoBehaviour singletons: the first instance to Awake becomes Instance, a
 * later one logs a warning and removes only its own component, and OnDestroy clears the slot when
 * the registered instance goes.
 */
using UnityEngine;

public class SingletonUnity<T> : MonoBehaviour where T : SingletonUnity<T>
{
	private static SingletonUnity<T> mInstance;
	public static T Instance
	{
		get
        {
            return (T)mInstance;
        }
	}

    public static bool Exists
    {
	    // 自动属性
        get;
        private set;
    }

	protected virtual void Awake()
	{
	    // 若没有别的对象，则使本类对象或者本类的子类对象成为实例
	    if (mInstance == null)
	    {
	        mInstance = this;
	        Exists = true;
	    }
	        // 如果有其他的对象，则本类或者本类的子类的实例必然已经存在
	    else if (mInstance != this)
	    {
	        Debug.LogWarning("Two Instance" + typeof(T).ToString());
	        Destroy(this);
	    }
	}

	protected virtual void OnDestroy()
	{
		if (mInstance == this)
		{
		    Exists = false;
			mInstance = null;
		}
	}
}
