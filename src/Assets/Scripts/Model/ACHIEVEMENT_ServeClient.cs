/*
 * Tracks clients served within a game session. It subscribes to the session's EventServedClient at
 * StartGame and unsubscribes at EndGame or on success. m_isInGame is set in Init.
 */
using UnityEngine;

[System.Serializable]
public class ServeClientAchievement : Achievement
{
	[SerializeField]
	private int m_goal;

	public override void Init()
	{
		base.Init();
		m_isInGame = true;
		m_desc = m_desc.Replace("{n}", m_goal.ToString());
	}

	public override void StartGame()
	{
		if (!m_isAchieved)
		{
			// Assumes a current session exists at StartGame; EndGame, by contrast, checks for
			// null.
			GameManager.Instance().GetCurrentSession().EventServedClient += OnClientServed;
		}
	}

	public override void OnLanguageChange()
	{
		base.OnLanguageChange();
		m_desc = m_desc.Replace("{n}", m_goal.ToString());
	}

	public override void EndGame()
	{
		if (!m_isAchieved && GameManager.Instance().GetCurrentSession() != null)
		{
			GameManager.Instance().GetCurrentSession().EventServedClient -= OnClientServed;
		}
	}

	public void OnClientServed(int count)
	{
		// Exact equality: the achievement fires on the event whose count equals m_goal, and a
		// larger count does not trigger it.
		if (count == m_goal)
		{
			Achieve();
			GameManager.Instance().GetCurrentSession().EventServedClient -= OnClientServed;
		}
	}

	public override int GetGoal()
	{
		return m_goal;
	}

	public override int GetCurrent()
	{
		// Reported progress comes from the profile's stored statistic, not from the session count
		// that the event carries.
		return Profile.Instance().ProfStatistics().GetStatistics()[Statistics.Key.st_clients_served];
	}
}
