/*
 * Counts served food of one statistics kind (m_key) toward m_goal during play. It subscribes to
 * the session's EventServedFood at StartGame and unsubscribes at EndGame or once the goal is met.
 * {n} in the description shows the goal.
 */
using UnityEngine;

[System.Serializable]
public class ServeFoodAchievement : Achievement
{
	[SerializeField]
	private Statistics.Key m_key; 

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
			GameManager.Instance().GetCurrentSession().EventServedFood += OnFoodServed;
		}
	}

	public override void EndGame()
	{
		if (!m_isAchieved && GameManager.Instance().GetCurrentSession() != null)
		{
			GameManager.Instance().GetCurrentSession().EventServedFood -= OnFoodServed;
		}
	}

	public void OnFoodServed(Statistics.Key key)
	{
		// Total equals the session's running count plus the profile's stored count. For example,
		// 40 stored plus 10 this session meets a goal of 50.
		int n = GameManager.Instance().GetCurrentSession().GetStatistics()[m_key] + Profile.Instance().ProfStatistics().GetStatistics()[m_key];
		if (n >= m_goal)
		{
			Achieve();
			// Detaches right after achieving, so further servings skip this check.
			GameManager.Instance().GetCurrentSession().EventServedFood -= OnFoodServed;
		}
	}

	public override void OnLanguageChange()
	{
		base.OnLanguageChange();
		m_desc = m_desc.Replace("{n}", m_goal.ToString());
	}

	public override int GetGoal()
	{
		return m_goal;
	}

	public override int GetCurrent()
	{
		return Profile.Instance().ProfStatistics().GetStatistics()[m_key];
	}
}
