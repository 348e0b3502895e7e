using UnityEngine;

[System.Serializable]
public class AllStarsAchievements : Achievement
{
	public override void Init()
	{
		base.Init();
	}

	public override void EndGame()
	{
		if (!m_isAchieved)
		{
			LevelProgress prog = Profile.Instance().Progress();
			bool ach = true;
			int location = MainManager.Instance().GetCurrentLocation();

			if(prog.IsLocationComplited(location))
			{
				for (int i = 0; i < 15; ++i)
				{
					if (!prog.IsComplitedWithStar(location * 15 + i))
					{
						ach = false;
						break;
					}
				}

				if (ach)
				{
					Achieve();
				}
			}
		}
	}

	public override int GetGoal()
	{
		return 15;
	}

	public override int GetCurrent()
	{
		LevelProgress prog = Profile.Instance().Progress();

		int n = 0;
		int loc_count = prog.GetCurrentLevel(false) / 15 + 1;
		for (int i = 0; i < loc_count; ++i) //jump over locations
		{
			int c = 0;
			for (int j = 0; j < 15; ++j)
			{
				if (prog.IsComplitedWithStar(i * 15 + j))
					++c;
			}

			n = Mathf.Max(n, c);
		}

		return n;
	}
}
