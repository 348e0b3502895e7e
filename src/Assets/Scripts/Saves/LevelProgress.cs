/*
 * Tracks per-player level state for 75 levels (indices 0–74): the highest unlocked level, a result
 * code per level, and a completed flag. Values are kept in BinaryStorage under keys built from the
 * current player's name plus a suffix. Save writes them to storage only; UpdateProgress also calls
 * Profile.Save to write to disk. Result codes used here: 0 not started, 1 started, 2 finished with
 * the mode flag and no goal, 3 goal met, 4 star goal met.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelProgress : IStorable
{
	private List<int> m_progress;

	private int m_currentLevel;

	private bool m_gameCompleted;

	private static string sm_current_level = "_current_level";

	private static string sm_level_progress = "_level_progress_";

	private static string sm_game_completed = "_game_comleted_";

	public bool GameEnded
	{
		get
		{
			return this.m_gameCompleted;
		}
		set
		{
			this.m_gameCompleted = value;
		}
	}

	/// <summary>
	/// Allocates all 75 slots, then reads results only for levels 0 to the stored current level;
	/// the rest stay 0.
	/// </summary>
	public void Load()
	{
		BinaryStorage binaryStorage = Singleton<BinaryStorage>.Instance();
		string playerName = SingletonGameObject<Profile>.Instance().Players().GetPlayerName();
		this.m_progress = new List<int>(75);
		for (int i = 0; i < 75; i++)
		{
			this.m_progress.Add(0);
		}
		this.m_currentLevel = binaryStorage.GetInt(playerName + LevelProgress.sm_current_level);
		for (int j = 0; j <= this.m_currentLevel; j++)
		{
			this.m_progress[j] = binaryStorage.GetInt(playerName + LevelProgress.sm_level_progress + j);
		}
		this.m_gameCompleted = (binaryStorage.GetInt(playerName + LevelProgress.sm_game_completed) != 0);
	}

	/// <summary>
	/// Uses the clamped current level, so at most levels 0–74 are written even when the real
	/// counter is 75.
	/// </summary>
	public void Save()
	{
		BinaryStorage binaryStorage = Singleton<BinaryStorage>.Instance();
		string playerName = SingletonGameObject<Profile>.Instance().Players().GetPlayerName();
		int currentLevel = this.GetCurrentLevel(false);
		binaryStorage.SetInt(playerName + LevelProgress.sm_current_level, currentLevel);
		for (int i = 0; i <= currentLevel; i++)
		{
			binaryStorage.SetInt(playerName + LevelProgress.sm_level_progress + i, this.m_progress[i]);
		}
		binaryStorage.SetInt(playerName + LevelProgress.sm_game_completed, (!this.m_gameCompleted) ? 0 : 1);
	}

	/// <summary>
	/// Keys are built from whatever name Players().GetPlayerName() gives when Save runs, not from
	/// playerName.
	/// </summary>
	public void CreatePlayer(string playerName)
	{
		if (this.m_progress == null)
		{
			this.m_progress = new List<int>(75);
			for (int i = 0; i < 75; i++)
			{
				this.m_progress.Add(0);
			}
			this.m_gameCompleted = false;
		}
		else
		{
			this.Reset();
		}
		this.Save();
	}

	public void Reset()
	{
		for (int i = 0; i < 75; i++)
		{
			this.m_progress[i] = 0;
		}
		this.m_currentLevel = 0;
		this.m_gameCompleted = false;
	}

	/// <summary>
	/// Returns early unless the goal was met or the player mode flag is set. Finishing the current
	/// level advances the counter, and finishing level 74 takes it to 75, which GetCurrentLevel
	/// clamps. The check after the switch has the final say. Star gives 4. Goal only gives 3 unless
	/// the level is already 4. Mode only turns 1 into 2. Example: result 0 in mode with no goal
	/// stays 0.
	/// </summary>
	public void UpdateProgress(int level)
	{
		if (!Singleton<ProgressManager>.Instance().IsGoalAchieved() && !SingletonGameObject<Profile>.Instance().Players().GetMode())
		{
			return;
		}
		if (level == this.m_currentLevel)
		{
			this.m_currentLevel++;
		}
		switch (this.m_progress[level])
		{
		case 1:
			if (Singleton<ProgressManager>.Instance().IsStarGoalAchieved())
			{
				this.m_progress[level] = 4;
			}
			else if (Singleton<ProgressManager>.Instance().IsGoalAchieved())
			{
				this.m_progress[level] = 3;
			}
			else
			{
				this.m_progress[level] = 2;
			}
			break;
		case 2:
			if (Singleton<ProgressManager>.Instance().IsStarGoalAchieved())
			{
				this.m_progress[level] = 4;
			}
			else if (Singleton<ProgressManager>.Instance().IsGoalAchieved())
			{
				this.m_progress[level] = 3;
			}
			break;
		case 3:
			if (Singleton<ProgressManager>.Instance().IsStarGoalAchieved())
			{
				this.m_progress[level] = 4;
			}
			break;
		}
		if (Singleton<ProgressManager>.Instance().IsStarGoalAchieved())
		{
			this.m_progress[level] = 4;
		}
		else if (Singleton<ProgressManager>.Instance().IsGoalAchieved() && this.m_progress[level] < 4)
		{
			this.m_progress[level] = 3;
		}
		else if (SingletonGameObject<Profile>.Instance().Players().GetMode())
		{
			if (this.m_progress[level] == 1)
			{
				this.m_progress[level] = 2;
			}
		}
		this.Save();
		SingletonGameObject<Profile>.Instance().Save();
	}

	/// <summary>
	/// Marks an unplayed level as started (0 to 1) without lowering a higher result.
	/// </summary>
	public void OnStartGame(int level)
	{
		if (this.m_progress[level] == 0)
		{
			this.m_progress[level] = 1;
		}
		this.Save();
	}

	/// <summary>
	/// Removes the current-level key and all 75 level keys for the given name, not for the current
	/// player.
	/// </summary>
	public void DeletePlayer(string player)
	{
		BinaryStorage binaryStorage = Singleton<BinaryStorage>.Instance();
		binaryStorage.DeleteKey(player + LevelProgress.sm_current_level);
		for (int i = 0; i < 75; i++)
		{
			binaryStorage.DeleteKey(player + LevelProgress.sm_level_progress + i);
		}
	}

	public void UnlockNextLevel()
	{
		if (this.m_currentLevel < 74)
		{
			this.m_currentLevel++;
			this.Save();
		}
	}

	/// <summary>
	/// Sets the level that was current before the increment to the star result 4.
	/// </summary>
	public void UnlockNextLevelWithStar()
	{
		if (this.m_currentLevel < 74)
		{
			this.m_currentLevel++;
			this.m_progress[this.m_currentLevel - 1] = 4;
			this.Save();
		}
	}

	public void UnlockLevels()
	{
		this.m_currentLevel = 74;
		this.Save();
	}

	/// <summary>
	/// With real = false, returns at most 74 so it can index m_progress safely; real = true exposes
	/// 75 after the last level is finished.
	/// </summary>
	public int GetCurrentLevel(bool real = false)
	{
		if (real)
		{
			return this.m_currentLevel;
		}
		return Mathf.Min(this.m_currentLevel, 74);
	}

	public bool IsLevelPlayed(int level)
	{
		return this.m_progress[level] > 0;
	}

	public bool IsComplitedWithStar(int level)
	{
		return this.m_progress[level] == 4;
	}

	public bool IsComplitedInRelaxedMode(int level)
	{
		return this.m_progress[level] == 2;
	}

	/// <summary>
	/// With N buttons per location, location k counts as complete once the counter reaches N × (k +
	/// 1), or when the last level is completed.
	/// </summary>
	public bool IsLocationComplited(int location)
	{
		return this.IsLevelsCompleted() || this.m_currentLevel >= Consts.CountButtonsInFrontend * (location + 1);
	}

	/// <summary>
	/// The last level counts as completed at result 2 or higher; 1 only means it was started.
	/// </summary>
	public bool IsLevelsCompleted()
	{
		return this.m_progress[74] > 1;
	}

	public int GetLevelResult(int lvl)
	{
		return this.m_progress[lvl];
	}
}
