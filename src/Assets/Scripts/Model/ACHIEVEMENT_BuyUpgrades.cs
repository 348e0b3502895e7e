/*
 * Listens for upgrade purchases while not yet achieved. It achieves once any single location's
 * summed grades reach m_goal, then unsubscribes itself so DeInit has nothing left to remove.
 */
using UnityEngine;

[System.Serializable]
public class BuyUpgradesAchievement : Achievement
{
	[SerializeField]
	private int m_goal;
	
	public override void Init()
	{
		base.Init();

		if (!m_isAchieved)
		{
			UpgradesManager.Instance().EventUpgradeBought += OnUpgradeBought;
		}
	}

	public override void DeInit()
	{
		if (!m_isAchieved && UpgradesManager.TryInstance() != null)
		{
			UpgradesManager.Instance().EventUpgradeBought -= OnUpgradeBought;
		}
	}

	private void OnUpgradeBought()
	{
		int n = 0;
		UpgradesManager um = UpgradesManager.Instance();
		// Sums the grades over 8 slots for each of 5 locations and keeps the highest location
		// total.
		for (int i = 0; i < 5; ++i)
		{
			int m = 0;
			for (int j = 0; j < 8; ++j)
			{
				m += um.GetGrade(i, j);
			}
			n = Mathf.Max(n, m);
		}

		if (n >= m_goal)
		{
			// Detaches before Achieve, so later purchases no longer run this check.
			UpgradesManager.Instance().EventUpgradeBought -= OnUpgradeBought;
			Achieve();
		}
	}

	public override int GetGoal()
	{
		return m_goal;
	}

	public override int GetCurrent()
	{
		int n = 0;
		UpgradesManager um = UpgradesManager.Instance();
		for (int i = 0; i < 5; ++i)
		{
			int m = 0;
			for (int j = 0; j < 8; ++j)
			{
				m += um.GetGrade(i, j);
			}
			n = Mathf.Max(n, m);
		}
		return n;
	}
}
