/*
 * Singleton that owns the player-profile sections and links them to BinaryStorage. Init creates
 * the storage, which loads the save file, then loads the shared data. The per-player sections are
 * loaded only when a current player exists. Creating, switching and deleting a player run each
 * section in a fixed order, with the player list first. Data goes to disk only through Save or
 * DeInit.
 */
using System;
using UnityEngine;

public class Profile : SingletonGameObject<Profile>
{
	private bool m_fullGame;

	private ProfilePlayers m_players = new ProfilePlayers();

	private ProfileSettings m_settings = new ProfileSettings();

	private LevelProgress m_progress = new LevelProgress();

	private ProfileUpgrades m_upgrades = new ProfileUpgrades();

	private ProfileStatistics m_profStatistics = new ProfileStatistics();

	private ProfileAchievements m_achievements = new ProfileAchievements();

	private ProfileTutorial m_tutorial = new ProfileTutorial();

	private string m_fullGameKey = "is_fullGame";

	/// <summary>
	/// Fetching the BinaryStorage instance first makes its constructor load the file before any
	/// section reads from it.
	/// </summary>
	protected override void Init()
	{
		base.Init();
		Singleton<BinaryStorage>.Instance();
		this.LoadAll();
	}

	/// <summary>
	/// Writes only the player list and the full-game flag itself, then flushes the whole storage,
	/// including what the other sections already put into it, to disk.
	/// </summary>
	public void Save()
	{
		this.m_players.Save();
		Singleton<BinaryStorage>.Instance().SetInt(this.m_fullGameKey, (!this.m_fullGame) ? 0 : 1);
		Singleton<BinaryStorage>.Instance().Save();
	}

	/// <summary>
	/// Saves like Save, then releases the storage singleton, so later storage access after this
	/// builds and loads a new instance.
	/// </summary>
	protected override void DeInit()
	{
		this.m_players.Save();
		Singleton<BinaryStorage>.Instance().SetInt(this.m_fullGameKey, (!this.m_fullGame) ? 0 : 1);
		Singleton<BinaryStorage>.Instance().Save();
		Singleton<BinaryStorage>.FreeInstance();
		base.DeInit();
	}

	/// <summary>
	/// Per-player sections are skipped when GetCurrentPlayer returns -1, so their data stays
	/// unloaded until a player is created or chosen.
	/// </summary>
	public void LoadAll()
	{
		this.m_fullGame = (Singleton<BinaryStorage>.Instance().GetInt(this.m_fullGameKey, 0) == 1);
		this.m_settings.Load();
		this.m_players.Load();
		if (this.m_players.GetCurrentPlayer() != -1)
		{
			this.m_progress.Load();
			this.m_upgrades.Load();
			this.m_profStatistics.Load();
			this.m_achievements.Load();
			this.m_tutorial.Load();
		}
	}

	public ProfilePlayers Players()
	{
		return this.m_players;
	}

	public ProfileSettings Settings()
	{
		return this.m_settings;
	}

	public LevelProgress Progress()
	{
		return this.m_progress;
	}

	public ProfileUpgrades Upgrades()
	{
		return this.m_upgrades;
	}

	public ProfileStatistics ProfStatistics()
	{
		return this.m_profStatistics;
	}

	public ProfileAchievements Achievements()
	{
		return this.m_achievements;
	}

	public ProfileTutorial Tutorial()
	{
		return this.m_tutorial;
	}

	/// <summary>
	/// The player list is updated first, so later sections build their keys from the name it then
	/// reports. Sections write into storage, but disk is only updated on the next Save or DeInit.
	/// </summary>
	public void CreatePlayer(string playerName, int avatar, bool mode)
	{
		this.m_players.CreatePlayer(playerName, avatar, mode);
		this.m_progress.CreatePlayer(playerName);
		this.m_upgrades.CreatePlayer();
		this.m_profStatistics.CreatePlayer();
		this.m_achievements.CreatePlayer();
		this.m_tutorial.CreatePlayer();
	}

	public void ChangePlayer(int player)
	{
		this.m_players.ChangePlayer(player);
		this.m_progress.Load();
		this.m_upgrades.Load();
		this.m_profStatistics.Load();
		this.m_achievements.Load();
		this.m_tutorial.ChangePlayer();
	}

	/// <summary>
	/// The name is read before the player entry is removed, so every section deletes its keys under
	/// that player's name.
	/// </summary>
	public void DeletePlayer(int player)
	{
		string playerName = this.m_players.GetPlayerNames()[player];
		this.m_players.DeletePlayer(player);
		this.m_progress.DeletePlayer(playerName);
		this.m_upgrades.DeletePlayer(playerName);
		this.m_profStatistics.DeletePlayer(playerName);
		this.m_achievements.DeletePlayer(playerName);
		this.m_tutorial.DeletePlayer(playerName);
	}

	public bool IsFullGame()
	{
		return this.m_fullGame;
	}

	/// <summary>
	/// Only sets the flag in memory; it is written out on the next Save or DeInit.
	/// </summary>
	public void UnlockFullGame()
	{
		this.m_fullGame = true;
	}
}
