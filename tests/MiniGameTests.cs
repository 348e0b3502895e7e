namespace HappyChef2.Tests;

using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Italy's mini game (level index 15): nine static items, then five rotating ones, drawn from five item frames of five
// sizes. The right one is the rotating item whose size is once on the static grid; it pays $10, a wrong one costs 3 s.
public class MiniGameTests : GameTest
{
	private static void BootWithLevelsDone(int levels, bool relaxed = false)
	{
		Profile profile = NewPlayer(relaxed);
		for (int i = 0; i < levels; i++)
		{
			profile.Progress().UnlockNextLevelWithStar();
		}
		SaveAndReboot();
	}

	// Play, then the play menu's Mini game button (the location's 15 levels done: it is selected).
	private static void StartMiniGame()
	{
		BootWithLevelsDone(15);
		Click(960, 367);
		Click(1536, 864);
		// 90 frames let the mini game load.
		Player.Frames(90);
	}

	// The centre of a rotating item that is (right) or is not the one to find.
	private static Vector2 Rotating(bool right)
	{
		// Each line reads "x y w h Items". The first nine are the static grid and the rest are the
		// rotating items.
		float[][] items = Player.ScreenLines().Where(l => l.EndsWith(" Items")).Select(l => l.Split(' ').Take(4).Select(float.Parse).ToArray()).ToArray();
		// Size means width and height together. The right item matches exactly one static item; a
		// wrong one matches none or several.
		float[] item = items.Skip(9).First(r => (items.Take(9).Count(s => s[2] == r[2] && s[3] == r[3]) == 1) == right);
		// Centre = top-left corner plus half the size.
		return new Vector2(item[0] + item[2] / 2, item[1] + item[3] / 2);
	}

	[Fact]
	public void MiniGameFollowsLevel15AndIsSelectedInThePlayMenu()
	{
		// With 14 levels won, level 15 (index 14) is played out and fails, yet still leads on to
		// the mini game.
		BootWithLevelsDone(14, relaxed: true);
		Click(960, 367);
		Click(1680, 972);
		Player.Frames(1500);
		Assert.Contains("Level 15 failed", ScreenText);
		Click(1680, 972);
		Player.Frames(60);
		Assert.True(MainManager.Instance().IsMiniGame());
		// Nine static items plus five rotating ones.
		Assert.Equal(14, Player.ScreenLines().Count(l => l.EndsWith(" Items")));

		Restart();
		Boot();
		Click(960, 367);
		// After the restart the play menu selects the mini game, index 15.
		Assert.Equal(15, MainManager.Instance().GetCurrentLevel());
		Click(1536, 864);
		Player.Frames(30);
		Assert.Equal("MainGame", Player.LoadedScene);
		Assert.Contains("Let's go!", ScreenText);
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void RightItemPaysWrongItemCostsTimeAndTimeEndsIt()
	{
		StartMiniGame();
		ProgressManager progress = ProgressManager.Instance();
		Assert.True(progress.IsGameInProgress());
		Vector2 right = Rotating(true);
		Click(right.x, right.y);
		Assert.Equal(10, progress.GetProfit());
		Assert.Contains("$ 10", ScreenText);
		Player.Frames(30);
		float time = progress.GetCurrentTime();
		Vector2 wrong = Rotating(false);
		Click(wrong.x, wrong.y);
		// A wrong item adds 3 s to the elapsed time. The 0.1 margin allows for the click's two
		// frames.
		Assert.InRange(progress.GetCurrentTime(), time + 3, time + 3.1f);
		Assert.Equal(10, progress.GetProfit());
		// The frames left before 30 s at 30 per second, plus five. For example, at 4.5 s elapsed:
		// (30-4.5)*30+5 = 770.
		Player.Frames((int)((30 - progress.GetCurrentTime()) * 30) + 5);
		Assert.Contains("Time out!", ScreenText);
		Player.Frames(60);
		Assert.Contains("Mini game over", ScreenText);
		Assert.Contains("$ 10", ScreenText);
		// The mini game's $10 goes into the player's money.
		Assert.Equal(10, SingletonGameObject<Profile>.Instance().Players().GetMoney());
		Assert.Empty(Player.Exceptions);
	}

	// Italy's mini-game clock: the hour hand turns as far in its first second as in the next one.
	[Fact]
	public void ClockStartsFromZeroWhenTheMiniGameLoads()
	{
		BootWithLevelsDone(15);
		Click(960, 367);
		Click(1536, 864);
		Player.Frames(30);
		float first = HourAngle();
		Player.Frames(30);
		// A clock carrying over an earlier angle would show a first reading larger than twice one
		// second's turn.
		Assert.InRange(first, 0, 2 * (HourAngle() - first));
	}

	private static float HourAngle()
	{
		MiniGameHud hud = HudManager.Instance().GetMiniGameHud();
		// The field is private, so renaming m_hourAngle breaks this read.
		return (float)typeof(MiniGameHud).GetField("m_hourAngle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hud);
	}

	[Fact]
	public void ContinueOpensTheNextLocationAndThePlayedMiniGameIsKept()
	{
		StartMiniGame();
		// 1000 frames outlast the 30 s mini game and its time-out.
		Player.Frames(1000);
		Assert.Contains("Earned today", ScreenText);
		Statistics stats = SingletonGameObject<Profile>.Instance().ProfStatistics().GetStatistics();
		Assert.Equal(1, stats[Statistics.Key.st_minigames_played]);
		Click(1680, 972);
		Assert.Contains("Choose a level", ScreenText);
		// Location 1, level 0 is the first level of the next location.
		Assert.Equal(1, MainManager.Instance().GetCurrentLocation());
		Assert.Equal(0, MainManager.Instance().GetCurrentLevel());
		Assert.Empty(Player.Exceptions);

		Restart();
		Boot();
		Click(960, 367);
		Assert.Equal(1, MainManager.Instance().GetCurrentLocation());
		Assert.Equal(0, MainManager.Instance().GetCurrentLevel());
	}
}
