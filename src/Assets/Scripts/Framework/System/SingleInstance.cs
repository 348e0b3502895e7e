using System.Threading;

// Only one running copy of the game: the first holds a named mutex for as long as it runs.
public class SingleInstance : Singleton<SingleInstance>
{
	private Mutex m_mutex;

	public bool Check()
	{
		if (m_mutex == null)
		{
			bool created;
			Mutex mutex = new Mutex(true, "Dortarex_HappyChef2", out created);
			if (!created)
			{
				mutex.Dispose();
				return false;
			}
			m_mutex = mutex;
		}
		return true;
	}
}
