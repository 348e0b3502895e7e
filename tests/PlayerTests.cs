/*
 * Checks the player screens: creating a player with its intro, rejecting a duplicate name or an
 * empty one, switching players, and deleting a slot after confirmation. Most tests reboot after
 * the change to show what was written to the save. BootWithAnnaAndBob builds a two-player save
 * through Profile's own calls, and the other tests work through mouse and keyboard input only.
 */
namespace HappyChef2.Tests;

using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	[Fact]
	public void CreatePlaysIntroThenMainMenuAndIsSaved()
	{
		Boot();
		// Chooses an avatar and the mode before typing the name. Enter then creates the player and
		// starts the intro, which Skip leaves.
		Click(960, 378);
		Click(1200, 410);
		Click(1171, 750);
		Player.Type("Anna");
		Player.Frame();
		Player.Key(KeyCode.Return);
		Player.Frames(45);
		Assert.Contains("I have always dreamed", ScreenText);
		Click(1680, 972);
		Assert.DoesNotContain("Skip", ScreenText);
		Click(249, 221);
		Assert.Contains("Choose a player", ScreenText);
		Assert.Empty(Player.Exceptions);

		Restart();
		Boot();
		// The proposed free name stays in the field; typing goes after it.
		Assert.Contains("Player1Anna", ScreenText);
		Assert.Contains("$ 0", ScreenText);
		// After the reboot the saved avatar name, $0 and the mode chosen at creation must all come
		// back.
		Assert.Contains("Girl_02", ScreenText);
		Assert.True(SingletonGameObject<Profile>.Instance().Players().GetMode());
	}

	[Fact]
	public void SameNameTwiceShowsMessageThatOkCloses()
	{
		Boot();
		Click(960, 378);
		Player.Key(KeyCode.Return);
		Player.Frames(700); // the intro runs to the end of its text and gives the front end back
		Click(249, 221);
		Click(960, 540);
		// The backspace and the "1" rewrite the end of the proposed name into the existing
		// Player1, so Enter must show the duplicate message. OK closes it, and the list must still
		// hold only one player.
		Player.Type("\b1");
		Player.Frame();
		Player.Key(KeyCode.Return);
		Player.Frames(2);
		Assert.Contains("This name is already taken.", ScreenText);
		Click(960, 669);
		Assert.DoesNotContain("already taken", ScreenText);
		Assert.Contains("New player", ScreenText);
		Assert.Equal(new[] { "Player1", "", "" }, SingletonGameObject<Profile>.Instance().Players().GetPlayerNames());
	}

	[Fact]
	public void EmptyNameOffersNoOkAndItsEnterIsNotKept()
	{
		Boot();
		Click(960, 378);
		// Seven backspaces clear a proposal of seven characters such as "Player1". With an empty
		// field OK is not shown, Enter must create nothing, and a letter typed afterwards must not
		// count as a confirmation.
		Player.Type(new string('\b', 7));
		Player.Frames(2);
		Assert.DoesNotContain(" OK", ScreenText);
		Player.Key(KeyCode.Return);
		Player.Frame();
		Player.Type("Z");
		Player.Frames(3);
		Assert.Contains("New player", ScreenText);
		Assert.Equal(new[] { "", "", "" }, SingletonGameObject<Profile>.Instance().Players().GetPlayerNames());
		Click(240, 972);
		Assert.Contains("Choose a player", ScreenText);
		Assert.Null(GameObject.Find("Cutscene"));
	}

	[Fact]
	public void ChangeShowsThatPlayersNameMoneyAndAvatar()
	{
		BootWithAnnaAndBob();
		Assert.Contains("Bob", ScreenText);
		Assert.Contains("$ 25", ScreenText);
		Click(249, 221);
		Click(960, 378);
		Assert.Contains("Anna", ScreenText);
		Assert.Contains("$ 0", ScreenText);
		Assert.Contains("Girl_01", ScreenText);
		Assert.DoesNotContain("Bob", ScreenText);
	}

	[Fact]
	public void DeleteAsksAndOnlyYesFreesTheSlot()
	{
		BootWithAnnaAndBob();
		Click(249, 221);
		// The first dialogue answer (1200,669) must keep Bob. The second (720,669) must delete
		// him, and after the reboot two of the three slots are empty.
		Click(1382, 540);
		Assert.Contains("Delete this player?", ScreenText);
		Click(1200, 669);
		Assert.Contains("Bob", ScreenText);
		Click(1382, 540);
		Click(720, 669);
		Assert.DoesNotContain("Bob", ScreenText);

		Restart();
		Boot();
		Assert.Contains("Anna", ScreenText);
		Assert.DoesNotContain("Bob", ScreenText);
		Assert.Equal(2, Player.ScreenLines().FindAll(line => line.EndsWith(" Empty slot")).Count);
	}

	// Anna (avatar 1, $0) in slot 1 and Bob (avatar 2, $25, current) in slot 2, saved, then a new start.
	private static void BootWithAnnaAndBob()
	{
		Profile profile = NewPlayer();
		// Switching to slot index 1 first makes CreatePlayer fill the second slot and leaves Anna
		// in the first. AddMoney then goes to Bob, the current player.
		profile.Players().SetCurrentPlayer(1);
		profile.CreatePlayer("Bob", 1, false);
		profile.Players().AddMoney(25);
		SaveAndReboot();
	}
}
