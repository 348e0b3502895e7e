// The game's plain singleton: made on the first Instance(), published before its Init().
public class Singleton<T> where T : Singleton<T>, new()
{
	private static T sm_instance;

	public static T Instance()
	{
		if (sm_instance == null)
		{
			sm_instance = new T();
			sm_instance.Init();
		}
		return sm_instance;
	}

	public static void FreeInstance()
	{
		if (sm_instance != null)
		{
			T instance = sm_instance;
			sm_instance = null;
			instance.DeInit();
		}
	}

	protected virtual void Init()
	{
	}

	protected virtual void DeInit()
	{
	}
}
