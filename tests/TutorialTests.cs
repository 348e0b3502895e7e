/*
 * Checks that tutorial messages move on with their game events, and that finishing one stores a
 * per-player flag (the name plus _tutorial_ plus an index). The same tutorial does not show again
 * once that flag is 1. Failing the level ends the unfinished tutorial without setting the flag, so
 * a retry shows it again. On the upgrade screen the message holds back every click except one
 * inside its tap area.
 */
namespace HappyChef2.Tests;

using UnityEngine;
using Xunit;

// TutorialManager's messages: Italy level 1's composite (customer came → dough, baking, serve, coins) and the
// upgrade screen's (Italy, $100: buy one). A message with an end event lets clicks through its tap area only.
public class TutorialTests : GameTest
{
	private static void PlayLevelOne()
	{
		Click(960, 367);
		Click(346, 376);
		Player.Frames(90);
	}

	[Fact]
	public void FirstLevelTutorialGoesOnWithItsEventsAndIsShownOnce()
	{
		BootWithPlayer();
		PlayLevelOne();
		Assert.Contains("Click the dough", ScreenText);
		// This click falls outside the message's tap area and must be swallowed, so holder h11
		// stays empty. The same click fills it once the tutorial is finished.
		Click(1116, 848);
		Assert.True(Singleton<KitchenManager>.Instance().TereAreEmtyHoldersWithId("h11"));
		Click(272, 838);
		Assert.Contains("The pizza is baking.", ScreenText);
		Assert.DoesNotContain("Click the dough", ScreenText);
		Player.Frames(70);
		Assert.Contains("Drag it to the customer.", ScreenText);
		Drag(646, 806, 960, 351);
		Player.Frames(30);
		Assert.Contains("Click the coins", ScreenText);
		Click(960, 570);
		Assert.DoesNotContain("Click the coins", ScreenText);
		// The flag is written as soon as the last message (the coins) is done, before the level
		// ends.
		Assert.Equal(1, Singleton<BinaryStorage>.Instance().GetInt("Anna_tutorial_0", 0));
		Assert.Empty(Player.Exceptions);

		Restart();
		Boot();
		PlayLevelOne();
		Assert.DoesNotContain("Click the dough", ScreenText);
		Click(1116, 848);
		Assert.False(Singleton<KitchenManager>.Instance().TereAreEmtyHoldersWithId("h11"));
	}

	[Fact]
	public void UnfinishedTutorialFailsWithTheLevelAndComesBackOnRetry()
	{
		BootWithPlayer();
		PlayLevelOne();
		Player.Frames(800);
		Assert.Contains("Level 1 failed", ScreenText);
		Assert.DoesNotContain("Click the dough", ScreenText);
		Click(240, 972);
		Player.Frames(60);
		Assert.Contains("Click the dough", ScreenText);
		Click(272, 838);
		Assert.Contains("The pizza is baking.", ScreenText);
		// The flag stays 0 because the first run failed before the coins step.
		Assert.Equal(0, Singleton<BinaryStorage>.Instance().GetInt("Anna_tutorial_0", 0));
	}

	[Fact]
	public void UpgradeScreenTutorialLetsOnlyABuyThrough()
	{
		BootWithPlayer();
		SingletonGameObject<Profile>.Instance().Players().SetMoney(100);
		Click(960, 367);
		Click(960, 972);
		Assert.Contains("You have enough money for an upgrade.", ScreenText);
		// Continue is held back while the message shows. Only the buy at 480,507 gets through; it
		// raises upgrade 0 of location 0 to grade 1 and lets the next Continue work.
		Click(1680, 972);
		Assert.Contains("You have enough money", ScreenText);
		Click(480, 507);
		Assert.DoesNotContain("You have enough money", ScreenText);
		Assert.Equal(1, UpgradesManager.Instance().GetGrade(0, 0));
		Click(1680, 972);
		Assert.Contains("Choose a level", ScreenText);
		Assert.Empty(Player.Exceptions);
	}
}
