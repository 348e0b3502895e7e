/*
 * Compares the profile statistic selected by m_key with m_goal at game end. The description's {n}
 * placeholder is filled with the goal.
 */
using UnityEngine;

[System.Serializable]
public class EarnMoneyAchievement : Achievement
{
	[SerializeField]
	private Statistics.Key m_key;

	[SerializeField]
	private int m_goal;

	public override void Init()
	{
		base.Init();
		// The base Init retranslates m_desc from the id, so the placeholder must be replaced again
		// after it and after every language change.
		m_desc = m_desc.Replace("{n}", m_goal.ToString());
	}

	public override void EndGame()
	{
		if(Profile.Instance().ProfStatistics().GetStatistics()[m_key] >= m_goal)
		{
			Achieve();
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
