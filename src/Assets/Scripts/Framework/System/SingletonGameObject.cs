/*
 * Instance() stores the field before calling Init, so an Init that calls Instance() again gets the
 * same object. FreeInstance clears the field before DeInit and destroys the object. OnDestroy also
 * clears it when the scene destroys the live instance. Either way DeInit runs once.
 */
using UnityEngine;

// The game's MonoBehaviour singleton: the live instance, else one found in the loaded scenes,
// else one made from the prefab Resources/Singletons/<T> (or a bare GameObject with T).
public class SingletonGameObject<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// True keeps the instance across scene loads.
	/// </summary>
	protected static bool sm_dontDestoyOnLoad = true;
	private static T sm_instance;

	public static T Instance()
	{
		if (sm_instance == null)
		{
			// This runs T's static constructor first, so T can clear sm_dontDestoyOnLoad before it
			// is read below.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(T).TypeHandle);
			T instance = Object.FindObjectOfType(typeof(T)) as T;
			if (instance == null)
			{
				GameObject prefab = Resources.Load("Singletons/" + typeof(T).Name) as GameObject;
				if (prefab != null)
				{
					GameObject go = Object.Instantiate(prefab) as GameObject;
					go.name = typeof(T).Name;
					instance = go.GetComponent<T>();
				}
				else
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			sm_instance = instance;
			if (sm_dontDestoyOnLoad)
			{
				Object.DontDestroyOnLoad(instance.gameObject);
			}
			(instance as SingletonGameObject<T>).Init();
		}
		return sm_instance;
	}

	public static T TryInstance()
	{
		return sm_instance;
	}

	public static bool IsAlive()
	{
		return sm_instance != null;
	}

	public static void FreeInstance()
	{
		if (sm_instance != null)
		{
			T instance = sm_instance;
			sm_instance = null;
			(instance as SingletonGameObject<T>).DeInit();
			Object.Destroy(instance.gameObject);
		}
	}

	protected virtual void Init()
	{
	}

	protected virtual void DeInit()
	{
	}

	private void OnDestroy()
	{
		// Only the registered instance clears the field; a destroyed duplicate leaves it alone.
		if (sm_instance == this)
		{
			sm_instance = null;
			DeInit();
		}
	}
}
