/*
 * Achieved at game end once location 4 is complete. Progress counts the current level against 75,
 * and reports 75 outright when all levels are completed.
 */
using UnityEngine;

[System.Serializable]
public class CompleteGameAchievement : Achievement
{
	public override void EndGame()
	{
		if(Profile.Instance().Progress().IsLocationComplited(4))
		{
			Achieve();
		}
	}

	public override int GetGoal()
	{
		return 75;
	}

	public override int GetCurrent ()
	{
		if (Profile.Instance().Progress().IsLevelsCompleted())
		{
			return 75;
		}
		else
		{
			return Profile.Instance().Progress().GetCurrentLevel(false);
		}
	}
}
