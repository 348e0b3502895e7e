/*
 * Checks that a first boot with an empty save ends on the player screen with three empty slots. It
 * then creates a player through Profile, saves, restarts, and checks that the player's name and $0
 * are shown.
 */
namespace HappyChef2.Tests;

using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void EmptySaveReachesChangePlayerThenSavedPlayerReachesMainMenu()
	{
		Boot();
		Assert.Equal("Frontend", Player.LoadedScene);
		Assert.Empty(Player.Exceptions);
		Assert.Equal(3, Player.ScreenLines().FindAll(line => line.EndsWith(" Empty slot")).Count);

		Profile profile = SingletonGameObject<Profile>.Instance();
		profile.Players().SetCurrentPlayer(0);
		profile.CreatePlayer("Anna", 1, false);
		profile.Save();
		Restart();

		Boot();
		Assert.Empty(Player.Exceptions);
		Assert.DoesNotContain("Empty slot", ScreenText);
		Assert.Contains("Anna", ScreenText);
		Assert.Contains("$ 0", ScreenText);
	}
}
