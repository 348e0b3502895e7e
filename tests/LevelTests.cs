/*
 * Plays Italy's first level through mouse input. The tests cover starting from the play menu,
 * collecting coins, winning and saving, keeping an earlier star, losing and retrying, pausing, and
 * relaxed mode. StartLevelOne boots a saved player and enters level 1, and the tests then let
 * frames pass or serve customers. Results are read from ProgressManager, from the saved
 * LevelProgress and from the screen text, sometimes after a restart to prove they were saved.
 */
namespace HappyChef2.Tests;

using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Italy level 1: the spawner (272,838) puts dough in the oven, the pizza (646,806) goes to the first customer
// (place 2, 960,351), who leaves coins at 960,570. The second customer orders a drink and is left to wait out.
public class LevelTests : GameTest
{
	/// <summary>
	/// Passes relaxed on to player creation. The 90 frames let the MainGame scene finish loading.
	/// </summary>
	private static void StartLevelOne(bool relaxed = false)
	{
		BootWithPlayer(relaxed);
		Click(960, 367);
		Click(346, 376);
		Player.Frames(90);
	}

	[Fact]
	public void PlayMenuStartsTheChosenUnlockedLevel()
	{
		BootWithPlayer();
		Click(960, 367);
		Assert.Contains("Choose a level", ScreenText);
		// Level 2's button is not open yet, so clicking it must leave the front-end scene loaded.
		Click(653, 376);
		Player.Frames(30);
		Assert.Equal("Frontend", Player.LoadedScene);
		Click(346, 376);
		Player.Frames(40);
		Assert.Equal("MainGame", Player.LoadedScene);
		Assert.Contains("Goal: $10", ScreenText);
		Assert.Contains("Star goal: $15", ScreenText);
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void ServedCustomerLeavesCoinsThatRaiseTheMoney()
	{
		StartLevelOne();
		Assert.True(ProgressManager.Instance().IsGameInProgress());
		ServeFirstCustomer();
		// Until the coins are clicked their effect stays drawn and the money stays at $0. The
		// click gives $10 in earnings plus some tips, and the money shown equals GetProfit.
		Assert.Contains("922 540 64 64 Effects", ScreenText);
		Assert.Contains("$ 0", ScreenText);
		Click(960, 570);
		ProgressManager progress = ProgressManager.Instance();
		Assert.Equal(10, progress.GetEarnings());
		Assert.True(progress.GetTips() > 0);
		Assert.Contains("$ " + progress.GetProfit(), ScreenText);
		Assert.DoesNotContain("922 540 64 64 Effects", ScreenText);
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void WonLevelIsSavedAndContinueOpensLevelTwo()
	{
		StartLevelOne();
		ServeFirstCustomer();
		Click(960, 570);
		int profit = ProgressManager.Instance().GetProfit();
		HashSet<string> seen = new HashSet<string>();
		// The fireworks only last a short time, so every frame's lines go into a set and the two
		// effects are looked for anywhere in it.
		for (int i = 0; i < 800; i++)
		{
			Player.Frame();
			seen.UnionWith(Player.ScreenLines());
		}
		// The star goal's fireworks: the second one starts 0.3 s after the first.
		Assert.Contains("576 324 0 0 Effects", seen);
		Assert.Contains("1152 432 0 0 Effects", seen);
		Assert.Contains("Level 1 complete!", ScreenText);
		Assert.Contains("x 1", ScreenText);
		Assert.Contains("$ " + profit, ScreenText);
		// Continue leads to the upgrades screen, and a second Continue leads to the play menu.
		// There the second level now loads as index 1 with its $15 goal.
		Click(1680, 972);
		Assert.Contains("Upgrades", ScreenText);
		Click(1680, 972);
		Assert.Contains("Choose a level", ScreenText);
		Click(653, 376);
		Player.Frames(40);
		Assert.Equal(1, MainManager.Instance().GetCurrentLevel());
		Assert.Contains("Goal: $15", ScreenText);
		Assert.Empty(Player.Exceptions);

		// After a reboot the money shown and the saved current level come from the file written
		// when the level was won.
		Restart();
		Boot();
		Assert.Contains("$ " + profit, ScreenText);
		Assert.Equal(1, SingletonGameObject<Profile>.Instance().Progress().GetCurrentLevel());
	}

	// Served after her tip time, the first customer pays $10: the goal, not the star.
	[Fact]
	public void ReplayThatOnlyReachesTheGoalKeepsTheLevelsStar()
	{
		// Level 1 already has its star before the replay. The 390 frames let the tip time pass, so
		// the profit is $10: below the $15 star goal but enough to win, and the earlier star must
		// not be lost.
		NewPlayer().Progress().UnlockNextLevelWithStar();
		SaveAndReboot();
		Click(960, 367);
		Click(346, 376);
		Player.Frames(390);
		ServeFirstCustomer();
		Click(960, 570);
		Assert.Equal(10, ProgressManager.Instance().GetProfit());
		Player.Frames(800);
		Assert.Contains("Level 1 complete!", ScreenText);
		Assert.True(SingletonGameObject<Profile>.Instance().Progress().IsComplitedWithStar(0));
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void LevelWithNoInputIsLostAndRetryPlaysItAgain()
	{
		// Without input the level is lost and the saved current level stays 0. The click at
		// 240,972 replays the same level.
		StartLevelOne();
		Player.Frames(800);
		Assert.Contains("Level 1 failed", ScreenText);
		Assert.Contains("x 2", ScreenText);
		Assert.Equal(0, SingletonGameObject<Profile>.Instance().Progress().GetCurrentLevel());
		Click(240, 972);
		Player.Frames(60);
		Assert.DoesNotContain("Level 1 failed", ScreenText);
		Assert.True(ProgressManager.Instance().IsGameInProgress());
		Assert.Equal(0, MainManager.Instance().GetCurrentLevel());
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void EscapePausesResumeGoesOnAndMainMenuLeavesTheLevel()
	{
		StartLevelOne();
		// While paused, the level clock must not move over 30 frames. The click at 960,367 resumes
		// and the clock runs again. The last two clicks leave the level for the front end.
		Player.Key(KeyCode.Escape);
		Player.Frame();
		float time = ProgressManager.Instance().GetCurrentTime();
		Player.Frames(30);
		Assert.Contains("Resume", ScreenText);
		Assert.Equal(time, ProgressManager.Instance().GetCurrentTime());
		Click(960, 367);
		Player.Frames(10);
		Assert.DoesNotContain("Resume", ScreenText);
		Assert.True(ProgressManager.Instance().GetCurrentTime() > time);
		Click(1795, 65);
		Click(960, 799);
		Player.Frames(60);
		Assert.Equal("Frontend", Player.LoadedScene);
		Assert.Contains("Change player", ScreenText);
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void RelaxedPlayerWhoMissesTheGoalStillGoesOn()
	{
		// Even though the goal was missed, relaxed mode moves the saved progress on to level 1 and
		// marks level 0 as done in relaxed mode. Continue then goes to the upgrades screen as
		// after a win.
		StartLevelOne(relaxed: true);
		Player.Frames(800);
		Assert.Contains("Level 1 failed", ScreenText);
		LevelProgress progress = SingletonGameObject<Profile>.Instance().Progress();
		Assert.Equal(1, progress.GetCurrentLevel());
		Assert.True(progress.IsComplitedInRelaxedMode(0));
		Click(1680, 972);
		Assert.Contains("Upgrades", ScreenText);
		Assert.Equal(1, MainManager.Instance().GetCurrentLevel());
		Assert.Empty(Player.Exceptions);
	}
}
