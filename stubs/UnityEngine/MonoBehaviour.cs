// Stand-in for the Unity engine: MonoBehaviour (messages are found by reflection, see Engine),
// coroutines and the objects a coroutine can yield.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;
		internal int m_guiDepth;
		internal int m_serial;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopAllCoroutines(this);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal object m_waitFor;
		internal int m_yieldFrame;
		internal float m_waitUntil;
		internal bool m_done;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;

		internal AsyncOperation()
		{
		}

		/// <summary>
		/// isDone is internal in this stub, so game code cannot read it here, whereas Unity's
		/// AsyncOperation.isDone is public.
		/// </summary>
		internal bool isDone
		{
			get { return m_isDone; }
		}
	}
}
