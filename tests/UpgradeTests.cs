/*
 * UI tests for the upgrade screen. Each test first calls BootWith to save a player with chosen
 * money, ladles, Italy grades and kitchen flags, then drives the game by clicking screen
 * coordinates. Results are checked through screen text, the upgrades manager and the profile. The
 * last two tests play a level to see bought upgrades take effect, and every test ends by asserting
 * that no exceptions were recorded.
 */
namespace HappyChef2.Tests;

using UnityEngine;
using Xunit;

// The upgrade screen (play menu Upgrades 960,972): Italy's interior row (buy 480/863/1248/1632,507, $5 at grade 0)
// and food row (y 804, $10; the first is the pizza and its dough spawner); the kitchen tab 1296,199 with Autofill,
// CoinsCollector, DustBin (buy 422/960/1497,750, a ladle each). A star image is 58 px wide per star.
public class UpgradeTests : GameTest
{
	private static Profile Profile => SingletonGameObject<Profile>.Instance();
	private static UpgradesManager Upgrades => UpgradesManager.Instance();

	// A saved player with money, ladles, Italy grades and kitchen upgrades who has seen the tutorials, set through
	// the profile's own calls.
	private static void BootWith(int money, int ladles, int[] grades = null, bool kitchen = false)
	{
		NewPlayer();
		Profile.Players().SetMoney(money);
		Profile.Players().SetScoops(ladles);
		// The null check sits in the loop condition, so leaving grades out skips the loop; entry j
		// becomes grade j of Italy, which is level 0.
		for (int j = 0; grades != null && j < grades.Length; j++)
			Profile.Upgrades().SetGrade(0, j, grades[j]);
		// All three kitchen upgrades get the same flag.
		for (int i = 0; i < 3; i++)
			Profile.Upgrades().SetKitchenUpgrade(i, kitchen);
		// Every tutorial item is marked complete.
		for (int i = 0; i < TutorialManager.Instance().GetMessageCount(); i++)
			Profile.Tutorial().CompliteTutorialItem(i);
		Profile.Upgrades().Save();
		SaveAndReboot();
		Click(960, 367);
	}

	[Fact]
	public void ScreenShowsPricesTooltipsAndTheKitchenTable()
	{
		BootWith(0, 0);
		Click(960, 972);
		// At grade 0 the interior price shows 5 and the food price 10, matching the row prices.
		Assert.Contains("223 514 173 53 5", ScreenText);
		Assert.Contains("223 811 173 53 10", ScreenText);
		Player.MouseMove(300, 360);
		Player.Frames(60);
		Assert.Contains("A nicer restaurant: customers wait longer.", ScreenText);
		Click(1296, 199);
		Player.MouseMove(400, 400);
		Player.Frames(60);
		Assert.Contains("Drink machines refill by themselves.", ScreenText);
		// After switching to the kitchen tab, the interior tooltip must be gone.
		Assert.DoesNotContain("A nicer restaurant", ScreenText);
		Click(1680, 972);
		Assert.Contains("Choose a level", ScreenText);
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void BuyingRaisesTheGradeForMoneyOrALadleAndIsKept()
	{
		BootWith(15, 1);
		Click(960, 972);
		// Buying the first interior item costs $5, so 15 becomes 10, and the first item's star
		// image is 58 px wide, one star.
		Click(480, 507);
		Assert.Contains("$ 10", ScreenText);
		Assert.Contains("223 484 58 43 PlayMenu", ScreenText);
		Click(1296, 199);
		// The middle kitchen upgrade takes the only ladle, leaving 0.
		Click(960, 750);
		Assert.Equal(0, Profile.Players().GetScoops());
		Click(1680, 972);

		// The restart checks that grade 1, kitchen upgrade 1 and $10 were kept.
		Restart();
		Boot();
		Assert.Equal(1, Upgrades.GetGrade(0, 0));
		Assert.True(Upgrades.GetKitchenUpgrade(1));
		Assert.Equal(10, Profile.Players().GetMoney());
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void ShortOfMoneyOrLadlesOrAtFullGradeNothingIsBought()
	{
		// Grade 3 on the fourth interior item removes its Buy button, and $4 is below the $5
		// price.
		BootWith(4, 0, new[] { 0, 0, 0, 3 });
		Click(960, 972);
		Assert.DoesNotContain("1555 475 154 65 Buy", ScreenText);
		Click(1632, 507);
		Click(480, 507);
		Assert.Contains("Not enough money.", ScreenText);
		Click(960, 669);
		Click(1296, 199);
		Click(422, 750);
		Assert.Contains("Not enough ladles.", ScreenText);
		Assert.Equal(3, Upgrades.GetGrade(0, 3));
		Assert.Equal(0, Upgrades.GetGrade(0, 0));
		Assert.False(Upgrades.GetKitchenUpgrade(0));
		Assert.Equal(4, Profile.Players().GetMoney());
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void InteriorFoodAndSpawnerWorkAtTheirGrade()
	{
		// Entry 4 is the pizza, the first food item; at grade 1 the served customer earns 12
		// instead of the 10 seen without upgrades.
		BootWith(0, 0, new[] { 1, 0, 0, 0, 1 });
		Click(346, 376);
		Player.Frames(90);
		Assert.Contains("86 17 140 100 Items", ScreenText);
		Assert.Contains("576 22 120 90 Items", ScreenText);
		Assert.Contains("182 768 180 140 Items", ScreenText);
		ServeFirstCustomer();
		Click(960, 570);
		Assert.Equal(12, ProgressManager.Instance().GetEarnings());
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void KitchenUpgradesFillCollectAndBinByThemselves()
	{
		BootWith(0, 0, kitchen: true);
		Click(346, 376);
		Player.Frames(90);
		Assert.False(Singleton<KitchenManager>.Instance().TereAreEmtyHoldersWithId("h11"));
		ServeFirstCustomer();
		Player.Frames(40);
		ProgressManager progress = ProgressManager.Instance();
		Assert.Equal(10, progress.GetEarnings());
		int profit = progress.GetProfit();
		Click(272, 838);
		Player.Frames(60 + 240 + 45);
		Assert.NotNull(Singleton<KitchenManager>.Instance().FindEmptyPreparerWithId("p11"));
		// Profit after the wait is exactly 2 below the value read before the click.
		Assert.Equal(profit - 2, progress.GetProfit());
		Assert.Empty(Player.Exceptions);
	}
}
