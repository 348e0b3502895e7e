/*
 * Exercises the front-end menus through the mouse and keys: options that must survive a restart,
 * the language switch stored in lang.conf, help pages, credits, the scrolling achievements list,
 * saving on exit, and the Alt+Return full-screen toggle. The restart tests change settings through
 * the screens and then reboot, so their assertions read values loaded back from storage rather
 * than values held in memory.
 */
namespace HappyChef2.Tests;

using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class FrontendTests : GameTest
{
	[Fact]
	public void OptionsBarsCombosAndModeAreKeptAfterARestart()
	{
		BootWithPlayer();
		Click(960, 691);
		// A press, a move and a release on separate frames, so the bar sees a drag rather than a
		// click.
		Player.MouseDown(1450, 297);
		Player.Frame();
		Player.MouseMove(1152, 297);
		Player.Frame();
		Player.MouseUp(1152, 297);
		Player.Frame();
		Click(979, 405);
		Click(921, 631);
		Click(921, 523);
		Click(556, 820);
		Click(240, 972);
		Restart();

		Boot();
		Assert.Equal(0.5f, SingletonGameObject<FrontendManager>.Instance().GetFrontendMainThemeSource().volume, 2);
		Assert.Equal(0.25f, SingletonGameObject<FrontendManager>.Instance().GetFrontendEffectSource().volume, 2);
		Assert.False(Screen.showCursor);
		Assert.False(Screen.fullScreen);
		Assert.True(SingletonGameObject<Profile>.Instance().Players().GetMode());
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void FrenchChangesEveryTextAndTheNextStartKeepsIt()
	{
		// lang.conf lives under the game's data path, outside the per-test temp folder, so the
		// finally block writes "en" back even when an assertion fails.
		string conf = Application.dataPath + "/StreamingAssets/Config/lang.conf";
		try
		{
			BootWithPlayer();
			Click(960, 691);
			Click(1363, 523);
			Assert.Contains("Français", ScreenText);
			Assert.DoesNotContain("Italiano", ScreenText);
			Click(979, 421);
			Click(240, 972);
			Assert.Contains("Quitter", ScreenText);
			Assert.DoesNotContain("Exit", ScreenText);
			Assert.Equal("fr", File.ReadAllText(conf));
			Restart();

			Boot();
			Assert.Contains("Quitter", ScreenText);
		}
		finally
		{
			File.WriteAllText(conf, "en");
		}
	}

	[Fact]
	public void HelpTurnsToItsNextPage()
	{
		BootWithPlayer();
		Click(960, 583);
		Assert.Contains("Serve your customers", ScreenText);
		Click(1824, 529);
		Player.Frames(30);
		Assert.Contains("Buy upgrades", ScreenText);
		Assert.DoesNotContain("Serve your customers", ScreenText);
	}

	[Fact]
	public void CreditsShowTheirLinesAndAClickReturns()
	{
		BootWithPlayer();
		Click(960, 799);
		Assert.Contains("Developed by Dortarex", ScreenText);
		Click(100, 100);
		Assert.Contains("Credits", ScreenText);
		Assert.DoesNotContain("Developed by Dortarex", ScreenText);
	}

	[Fact]
	public void AchievementsListAllTwentyWithProgressByArrowsAndWheel()
	{
		BootWithPlayer();
		Click(960, 475);
		string seen = string.Empty;
		// Sixteen presses of the down arrow gather every page's text into seen. Each of the 20
		// achievements must then show its description and its "current/goal" progress somewhere in
		// it. At the bottom of the list no " Down" button line is left.
		for (int i = 0; i < 16; i++)
		{
			seen += ScreenText;
			Click(1689, 837);
			Player.Frame();
		}
		List<Achievement> achievements = SingletonGameObject<AchievementManager>.Instance().GetAchievements();
		Assert.Equal(20, achievements.Count);
		foreach (Achievement achievement in achievements)
		{
			Assert.Contains(achievement.GetDesc(), seen);
			Assert.Contains(" " + achievement.GetCurrent() + "/" + achievement.GetGoal(), seen);
		}
		Assert.DoesNotContain(Player.ScreenLines(), line => line.EndsWith(" Down"));
		// Sixteen wheel steps of 0.1 must bring the list back to its first entry, with no " Up"
		// button left.
		for (int i = 0; i < 16; i++)
		{
			Player.Scroll(0.1f);
			Player.Frame();
		}
		Assert.Contains(achievements[0].GetDesc(), ScreenText);
		Assert.DoesNotContain(Player.ScreenLines(), line => line.EndsWith(" Up"));
	}

	[Fact]
	public void TapOnTheAchievementsListAfterADragLeavesItWhereItIs()
	{
		BootWithPlayer();
		Click(960, 475);
		// A tap at the point where the drag ended must not move or select anything.
		Drag(700, 700, 700, 600);
		Player.Frames(60);
		string shown = ScreenText;
		Click(700, 600);
		Player.Frames(60);
		Assert.Equal(shown, ScreenText);
	}

	[Fact]
	public void ExitEndsTheRunWithTheProfileSaved()
	{
		BootWithPlayer();
		// The money is only changed in memory, so the "$ 5" after the reboot shows that Exit saved
		// the profile.
		SingletonGameObject<Profile>.Instance().Players().AddMoney(5);
		Click(960, 907);
		Assert.True(Player.IsQuit);
		Restart();

		Boot();
		Assert.Contains("$ 5", ScreenText);
	}

	[Fact]
	public void AltReturnSwitchesFullScreenAndASecondLaterTheMenusAreReset()
	{
		BootWithPlayer();
		Click(960, 691);
		// Both the screen and the stored setting turn full screen off at once. The options text is
		// not rebuilt after 20 frames but is after 40, when the full-screen button reads Off.
		Player.Key(KeyCode.LeftAlt, KeyCode.Return);
		Player.Frame();
		Assert.False(Screen.fullScreen);
		Assert.False(SingletonGameObject<Profile>.Instance().Settings().GetFullScreen());
		Player.Frames(20);
		Assert.DoesNotContain(" Off", ScreenText);
		Player.Frames(20);
		Assert.Contains("806 486 230 76 Off", ScreenText);
		Assert.Empty(Player.Exceptions);
	}
}
