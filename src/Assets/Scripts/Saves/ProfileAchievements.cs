/*
 * Saves and restores each achievement's achieved flag per player. Each flag is stored as an int
 * under the player name plus a suffix plus the achievement's index in AchievementManager's list,
 * so that list's order must stay the same between saves.
 */
using System.Collections.Generic;

public class ProfileAchievements : IStorable
{
	private static string sm_ach = "_ach_";

	/// <summary>
	/// Only a stored 1 counts as achieved; a missing key reads as 0 and clears the flag.
	/// </summary>
	public void Load()
	{
		BinaryStorage binaryStorage = Singleton<BinaryStorage>.Instance();
		string playerName = SingletonGameObject<Profile>.Instance().Players().GetPlayerName();
		List<Achievement> achievements = SingletonGameObject<AchievementManager>.Instance().GetAchievements();
		for (int i = 0; i < achievements.Count; i++)
		{
			achievements[i].SetAchieved(binaryStorage.GetInt(playerName + ProfileAchievements.sm_ach + i) == 1);
		}
	}

	public void Save()
	{
		string playerName = SingletonGameObject<Profile>.Instance().Players().GetPlayerName();
		List<Achievement> achievements = SingletonGameObject<AchievementManager>.Instance().GetAchievements();
		BinaryStorage binaryStorage = Singleton<BinaryStorage>.Instance();
		for (int i = 0; i < achievements.Count; i++)
		{
			binaryStorage.SetInt(playerName + ProfileAchievements.sm_ach + i, (!achievements[i].IsAchieved()) ? 0 : 1);
		}
	}

	public void Reset()
	{
		List<Achievement> achievements = SingletonGameObject<AchievementManager>.Instance().GetAchievements();
		for (int i = 0; i < achievements.Count; i++)
		{
			achievements[i].SetAchieved(false);
		}
	}

	/// <summary>
	/// Clears every flag and then writes the zeros, so the new player starts with explicit keys in
	/// storage.
	/// </summary>
	public void CreatePlayer()
	{
		this.Reset();
		this.Save();
	}

	/// <summary>
	/// Deletes one key per achievement in the current list, under the given name rather than the
	/// current player's.
	/// </summary>
	public void DeletePlayer(string player)
	{
		BinaryStorage binaryStorage = Singleton<BinaryStorage>.Instance();
		List<Achievement> achievements = SingletonGameObject<AchievementManager>.Instance().GetAchievements();
		for (int i = 0; i < achievements.Count; i++)
		{
			binaryStorage.DeleteKey(player + ProfileAchievements.sm_ach + i);
		}
	}
}
