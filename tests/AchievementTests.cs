/*
 * Drives the real game with mouse input to check that each achievement unlocks when its counter
 * reaches the goal. Each test seeds the profile's statistics or progress one step short of the
 * goal, so that a single served customer or a single finished level crosses it. The helpers pick a
 * location tab and a level from the play menu and serve customers. Assertions read the achievement
 * flags by index from the manager's list, together with the toast text on screen. Several tests
 * also check that a neighbouring achievement stays locked, and one restarts to show the flag was
 * saved.
 */
namespace HappyChef2.Tests;

using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Achievements are checked in AchievementManager's order (the save index): 0 all stars, 1 serve all clients (3 levels
// in a row), 3 pizzas (50), 5 pancakes (50), 7 big plates (50), 8 coins (1000), 11 upgrades (24 grades), 14/15 clients
// (1, 100), 18/19 game (with stars).
// Long play is stood in for by the profile's own statistics/progress; the check runs on the game's own path.
public class AchievementTests : GameTest
{
	/// <summary>
	/// These getters go through the accessors on every use, so after Restart() and Boot() they
	/// return the current run's objects rather than the ones from before the restart.
	/// </summary>
	private static Profile Profile => SingletonGameObject<Profile>.Instance();
	private static Statistics Stats => Profile.ProfStatistics().GetStatistics();
	private static List<Achievement> Achievements => AchievementManager.Instance().GetAchievements();

	/// <summary>
	/// Opens the play menu, then picks a location tab by its x (326, 960 and 1593 are used for the
	/// three locations played here) and a level. It then waits 90 frames so the level scene has
	/// loaded before any input is sent.
	/// </summary>
	private static void PlayLevel(float tabX, float levelX, float levelY)
	{
		Click(960, 367);
		Click(tabX, 205);
		Click(levelX, levelY);
		Player.Frames(90);
	}

	/// <summary>
	/// Only called after ServeFirstCustomer. It takes an item at 1116,848 and drags it to 230,351;
	/// the 20 frames between the two let the item appear before the drag.
	/// </summary>
	private static void ServeSecondCustomer()
	{
		Click(1116, 848);
		Player.Frames(20);
		Drag(1394, 838, 230, 351);
	}

	[Fact]
	public void NewPlayersFirstServedCustomerEarnsALadleThatIsKept()
	{
		// Creates the player through the screens rather than through Profile, so this
		// first-customer run also covers a brand-new save.
		Boot();
		Click(960, 378);
		Click(672, 605);
		Player.Type("Anna");
		Player.Frame();
		Click(1680, 972);
		Player.Frames(60);
		Click(1680, 972);
		PlayLevel(326, 346, 376);
		ServeFirstCustomer();
		Assert.Contains("Serve your first customer", ScreenText);
		Assert.Equal(1, Profile.Players().GetScoops());
		// The 800 frames let the level run out to its result screen, and that screen's Continue
		// then shows the reward count.
		Player.Frames(800);
		Click(1680, 972);
		Assert.Contains("x 1", ScreenText);
		Assert.True(Achievements[14].IsAchieved());
		Assert.False(Achievements[15].IsAchieved());

		// The fresh boot reloads from the save folder, so achievement 14 and the single scoop must
		// already have been written. Achievement 15 (100 customers) stays locked.
		Restart();
		Boot();
		Assert.True(Achievements[14].IsAchieved());
		Assert.False(Achievements[15].IsAchieved());
		Assert.Equal(1, Profile.Players().GetScoops());
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void ServedClientsCountOnFromTheProfile()
	{
		BootWithPlayer();
		// Starting at 99, one served customer makes 100, which meets the goal and raises the toast
		// during play.
		Stats[Statistics.Key.st_clients_served] = 99;
		PlayLevel(326, 346, 376);
		ServeFirstCustomer();
		Assert.Contains("Serve 100 customers", ScreenText);
		Assert.True(Achievements[15].IsAchieved());
	}

	[Fact]
	public void FiftiethPizzaServed()
	{
		BootWithPlayer();
		// 49 + 1 served pizza = 50, which is the pizza goal.
		Stats[Statistics.Key.st_served_pizza] = 49;
		PlayLevel(326, 346, 376);
		ServeFirstCustomer();
		Assert.Contains("Serve 50 pizzas", ScreenText);
		Assert.True(Achievements[3].IsAchieved());
	}

	// USA's first order is pancakes, France's big plates; France, not played yet, shows its intro first and it is skipped.
	[Fact]
	public void FiftiethPancakesInTheUsaAndBigPlatesInFrance()
	{
		// Sixty starred levels open the later location tabs used below.
		Profile profile = NewPlayer();
		for (int i = 0; i < 60; i++)
		{
			profile.Progress().UnlockNextLevelWithStar();
		}
		SaveAndReboot();
		Stats[Statistics.Key.st_served_pancakes] = 49;
		PlayLevel(960, 346, 376);
		ServeFirstCustomer();
		Assert.Contains("Serve 50 pancakes", ScreenText);
		Assert.True(Achievements[5].IsAchieved());
		Assert.False(Achievements[7].IsAchieved());

		// The restart keeps the pancake run from affecting this one. The extra Continue click and
		// the 90 frames get past France's intro.
		Restart();
		Boot();
		Stats[Statistics.Key.st_served_big_plate] = 49;
		PlayLevel(1593, 346, 376);
		Click(1680, 972);
		Player.Frames(90);
		ServeFirstCustomer();
		Assert.Contains("Serve 50 big plates", ScreenText);
		Assert.True(Achievements[7].IsAchieved());
	}

	[Fact]
	public void ThirdLevelInARowWithEveryCustomerServed()
	{
		BootWithPlayer();
		// Both the current chain and the best chain start at 2, so serving every customer in this
		// level makes 3. The flag is only set when the level ends, which is why it is still false
		// right after serving.
		Stats[Statistics.Key.st_cur_max_all_client_served_chain] = 2;
		Stats[Statistics.Key.st_max_all_clients_served_chain] = 2;
		PlayLevel(326, 346, 376);
		ServeFirstCustomer();
		ServeSecondCustomer();
		Assert.False(Achievements[1].IsAchieved());
		Player.Frames(800);
		Assert.Equal(3, Stats[Statistics.Key.st_max_all_clients_served_chain]);
		Assert.True(Achievements[1].IsAchieved());
		Assert.False(Achievements[13].IsAchieved());
	}

	[Fact]
	public void MoneyEarnedReachesTheGoalAtTheEndOfTheLevel()
	{
		BootWithPlayer();
		// 990 plus the first customer's $10 reaches the 1000 goal once the coins are clicked. The
		// award waits for the end of the level, and the next tier (9) stays locked.
		Stats[Statistics.Key.st_money_earned] = 990;
		PlayLevel(326, 346, 376);
		ServeFirstCustomer();
		Click(960, 570);
		Assert.False(Achievements[8].IsAchieved());
		Player.Frames(800);
		Assert.True(Achievements[8].IsAchieved());
		Assert.False(Achievements[9].IsAchieved());
	}

	[Fact]
	public void LastUpgradeOfALocationBought()
	{
		BootWithPlayer();
		// The first seven of location 0's upgrades are set to grade 3 and the eighth to 2, which
		// is 7×3 + 2 = 23. One purchase with the $1000 therefore makes all 24 grades.
		for (int i = 0; i < 8; i++)
		{
			UpgradesManager.Instance().SetGrade(0, i, i < 7 ? 3 : 2);
		}
		Profile.Players().SetMoney(1000);
		Click(960, 367);
		Click(960, 972);
		Click(1632, 804);
		Assert.True(Achievements[11].IsAchieved());
		Assert.Contains("Buy every upgrade of a location", ScreenText);
	}

	[Fact]
	public void LocationWithAStarOnEveryLevel()
	{
		BootWithPlayer();
		// Fifteen starred levels make every level of the first location starred. Letting level 1
		// run out with no input still ends a level, and that end is where the check runs.
		for (int i = 0; i < 15; i++)
		{
			Profile.Progress().UnlockNextLevelWithStar();
		}
		PlayLevel(326, 346, 376);
		Player.Frames(800);
		Assert.True(Achievements[0].IsAchieved());
		Assert.False(Achievements[19].IsAchieved());
	}

	[Fact]
	public void LastLevelCompletesTheGame()
	{
		// Relaxed mode lets the last level count as completed even when nobody plays it. Since the
		// levels are unlocked without stars, both the starred-game flag (19) and the all-stars
		// flag (0) stay false.
		BootWithPlayer(relaxed: true);
		Profile.Progress().UnlockLevels();
		Profile.Progress().OnStartGame(60);
		PlayLevel(1593, 1498, 672);
		Assert.Equal(74, MainManager.Instance().GetRealLevel());
		Player.Frames(1500);
		Assert.True(Achievements[18].IsAchieved());
		Assert.False(Achievements[19].IsAchieved());
		Assert.False(Achievements[0].IsAchieved());
	}
}
