using System;
using System.Collections.Generic;
using UnityEngine;

// Runs each scheduled action once, after its delay in real time (the game pauses with timeScale 0).
public class ScheduleHelper : SingletonGameObject<ScheduleHelper>
{
	private List<KeyValuePair<float, Action>> m_actions = new List<KeyValuePair<float, Action>>();

	public void ScheduleAction(Action callback, float delay)
	{
		m_actions.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + delay, callback));
	}

	public void Update()
	{
		for (int i = 0; i < m_actions.Count; ++i)
		{
			if (m_actions[i].Key <= Time.realtimeSinceStartup)
			{
				Action action = m_actions[i].Value;
				m_actions.RemoveAt(i--);
				action();
			}
		}
	}
}
