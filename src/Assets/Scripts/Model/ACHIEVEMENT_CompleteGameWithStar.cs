/*
 * At game end, once location 4 is complete, checks levels 0 to 74 and achieves only if every one
 * has a star.
 */
using UnityEngine;

[System.Serializable]
public class CompleteGameWithStarAchievement : Achievement
{
	public override void EndGame()
	{
		LevelProgress prog = Profile.Instance().Progress();
		if (prog.IsLocationComplited(4))
		{
			bool ach = true;
			for (int i = 0; i < 75; ++i)
			{
				if (!prog.IsComplitedWithStar(i))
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

	public override int GetGoal()
	{
		return 75;
	}

	public override int GetCurrent()
	{
		LevelProgress prog = Profile.Instance().Progress();

		// Starts at 75 and subtracts one for each level without a star, giving the number of
		// starred levels.
		int n = 75;
		for (int i = 0; i < 75; ++i)
		{
			if (!prog.IsComplitedWithStar(i))
			{
				--n;
			}
		}
		
		return n;
	}
}
