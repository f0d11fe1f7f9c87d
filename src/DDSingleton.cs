/*
 * The first component of type T to wake becomes the shared static instance and runs its setup;
 * later copies destroy their own GameObject.
 */
using UnityEngine;

public abstract class DDSingleton<T> : MonoBehaviour where T : DDSingleton<T>
{
	protected static DDSingleton<T> _instance;

	public static T Instance
	{
		get
		{
			// A plain reference check skips Unity's destroyed-object null test.
			if (object.ReferenceEquals(DDSingleton<T>._instance, null))
			{
				return null;
			}
			return (T)DDSingleton<T>._instance;
		}
	}

	protected abstract void InitOnAwake();

	protected virtual void Awake()
	{
		if (DDSingleton<T>._instance == null)
		{
			DDSingleton<T>._instance = this;
			InitOnAwake();
			return;
		}
		if (DDSingleton<T>._instance != this)
		{
			Debug.LogWarning(DDSingleton<T>._instance.name + "already created, destroy this new one!");
			Object.Destroy(base.gameObject);
			return;
		}
	}

	public void OnApplicationQuit()
	{
		Object.Destroy(base.gameObject);
		// Cleared so Instance returns null after quit.
		DDSingleton<T>._instance = null;
	}
}
