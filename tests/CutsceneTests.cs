namespace HappyChef2.Tests;

using UnityEngine;
using Xunit;

// Location intros (cs_01..cs_04) load while the play menu shows an unplayed location and play when its level 1
// starts; the ending (cs_05) loads with France's first mini-game result and plays on Continue.
public class CutsceneTests : GameTest
{
	// A player with the given levels won and mini games played (a bit per location); relaxed lets France's last
	// level be played out with no input.
	private static void BootWithProgress(int levels, int miniGames, bool relaxed = false)
	{
		Profile profile = NewPlayer(relaxed);
		for (int i = 0; i < levels; i++)
		{
			profile.Progress().UnlockNextLevelWithStar();
		}
		// The count holds a bit per location, so 15 marks the mini games of the first four
		// locations as played.
		profile.ProfStatistics().GetStatistics()[Statistics.Key.st_minigames_played] = miniGames;
		SaveAndReboot();
	}

	[Fact]
	public void TropicsIntroPlaysBeforeLevelOneAndSkipGoesOnToIt()
	{
		// Italy is done, so the next location is open but unplayed, and its intro loads with the
		// play menu.
		BootWithProgress(15, 1);
		Click(960, 367);
		Click(326, 205);
		Click(643, 205);
		// While the play menu is up, the intro is loaded but not yet shown.
		Assert.DoesNotContain("Italy loved my pizza!", ScreenText);
		// Starting level 1 plays the intro first. The scene stays Frontend until Skip.
		Click(346, 376);
		Player.Frames(30);
		Assert.Equal("Frontend", Player.LoadedScene);
		Assert.Contains("Italy loved my pizza!", ScreenText);
		Click(1680, 972);
		Player.Frames(60);
		Assert.Equal("MainGame", Player.LoadedScene);
		Assert.Null(GameObject.Find("Cutscene"));
		Assert.Equal(15, MainManager.Instance().GetRealLevel());
		Assert.True(ProgressManager.Instance().IsGameInProgress());
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void EndingPlaysAfterFrancesFirstMiniGameResult()
	{
		// Relaxed lets France's last level fail with no input and still lead on to its mini game.
		BootWithProgress(74, 15, relaxed: true);
		Click(960, 367);
		Click(1680, 972);
		Player.Frames(1500);
		Click(1680, 972);
		Player.Frames(1100);
		Assert.Contains("Earned today", ScreenText);
		// The ending is loaded with the result but waits for Continue.
		Assert.DoesNotContain("I have cooked", ScreenText);
		Click(1680, 972);
		Player.Frames(60);
		Assert.Contains("I have cooked all around the world.", ScreenText);
		Assert.True(SingletonGameObject<Profile>.Instance().Progress().GameEnded);
		Click(1680, 972);
		Assert.Null(GameObject.Find("Cutscene"));
		Assert.Contains("Choose a level", ScreenText);
		Assert.Empty(Player.Exceptions);
	}
}
