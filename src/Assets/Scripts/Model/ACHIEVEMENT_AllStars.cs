/*
 * Grants the achievement at game end when the current location is complete and every level in it
 * was finished with a star. Progress is the best star count reached in any single location, from
 * the first up to the current one. A level index is location * Consts.CountButtonsInFrontend +
 * button.
 */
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
				for (int i = 0; i < Consts.CountButtonsInFrontend; ++i)
				{
					// For location 2 this checks levels 2*N through 2*N+N-1, where N is
					// Consts.CountButtonsInFrontend.
					if (!prog.IsComplitedWithStar(location * Consts.CountButtonsInFrontend + i))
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
		return Consts.CountButtonsInFrontend;
	}

	public override int GetCurrent()
	{
		LevelProgress prog = Profile.Instance().Progress();

		int n = 0;
		// Integer division gives the current location index; adding one includes the location in
		// progress in the scan.
		int loc_count = prog.GetCurrentLevel(false) / Consts.CountButtonsInFrontend + 1;
		for (int i = 0; i < loc_count; ++i) //jump over locations
		{
			int c = 0;
			for (int j = 0; j < Consts.CountButtonsInFrontend; ++j)
			{
				if (prog.IsComplitedWithStar(i * Consts.CountButtonsInFrontend + j))
					++c;
			}

			n = Mathf.Max(n, c);
		}

		return n;
	}
}
