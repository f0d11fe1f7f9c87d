using UnityEngine;

/// <summary>
/// 设计思想：
/// 因为单例类的方法可能会在多种情景下使用到，如果每次都去判断实例是否存在，比较浪费，也容易出错，因此可以设计为单例类的引用，
/// 只要在构造时进行判断即可，以后都是调用此实例。这样只需要初始化一次即可，也不用考虑实例是否存在的问题。
/// 用法：
/// 直接继承Singleton泛型，如class A : Singleleton<A>;
/// </summary>
/// 对非继承自UnityEngine.Object的纯C#有效
/// <typeparam name="T"></typeparam>
public class Singleton<T> where T :class ,new()//[这里的类型要求是：必须引用类型并且要有公共构造函数]
{
    // 本类的实例
    private static T mInstance;

    // 通过公开的静态属性来实例化
    public static T Instance
    {
        get
        {
            // Created lazily on first access; there is no way to pass constructor arguments.
            if (mInstance == null)
            {
                mInstance = new T();
            }
            return mInstance;        
        }
    }
    // 判断单例类是否存在
    public static bool Exists
    {
        get
        {
            // Reading this never creates the instance.
            return (mInstance != null);
        }
    }

    // 清除实例
    public static void ClearInstace()
    {
        // The next Instance access creates a fresh object.
        mInstance = null;
    }
}
