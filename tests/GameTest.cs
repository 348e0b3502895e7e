namespace HappyChef2.Tests;

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Each game test starts from a reset engine, fresh game singletons and an empty save folder.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A folder per test keeps the saves of one test from leaking into another.
	/// </summary>
	private readonly string m_folder = Path.Combine(Path.GetTempPath(), "hc2_" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(m_folder);
		// The save location is taken from here, so every test starts with an empty save.
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_folder);
		Restart();
	}

	public void Dispose()
	{
		// Restart comes before the delete, because ending the game saves the profile into this
		// folder.
		Restart();
		Directory.Delete(m_folder, true);
	}

	// Ends the running game as a quit would (the profile is saved) and forgets the plain singletons.
	// SingleInstance keeps its lock: it stands for this one running copy of the game.
	protected static void Restart()
	{
		Player.Reset();
		// Handlers left on this from an earlier run would otherwise be called on the next one.
		ResolutionHelper.ClearInvocationList();
		// Only direct Singleton<T> subclasses are matched. Nulling their sm_instance makes the
		// next Instance() build a new object.
		foreach (Type type in typeof(Profile).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType
			&& t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>) && t != typeof(SingleInstance)))
		{
			// The field is a non-public static of the closed generic base, so the base type is the
			// one read.
			type.BaseType.GetField("sm_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
	}

	protected static void Boot()
	{
		Player.Start("LogoMenu");
		// 300 frames are about ten seconds at 30 per second, long enough to get past the logo into
		// the front end.
		Player.Frames(300);
	}

	// Boots and makes "Anna" the current player through the profile's own calls; the test may set her up further
	// before SaveAndReboot().
	protected static Profile NewPlayer(bool relaxed = false)
	{
		Boot();
		Profile profile = SingletonGameObject<Profile>.Instance();
		profile.Players().SetCurrentPlayer(0);
		profile.CreatePlayer("Anna", 0, relaxed);
		return profile;
	}

	protected static void SaveAndReboot()
	{
		SingletonGameObject<Profile>.Instance().Save();
		Restart();
		Boot();
	}

	protected static void BootWithPlayer(bool relaxed = false)
	{
		NewPlayer(relaxed);
		SaveAndReboot();
	}

	protected static void Drag(float x1, float y1, float x2, float y2)
	{
		Player.MouseDown(x1, y1);
		Player.Frame();
		// Five moves, each in its own frame. For example, from 646,806 to 960,351 the first step
		// is 708.8,715.
		for (int i = 1; i <= 5; i++)
		{
			Player.MouseMove(x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5);
			Player.Frame();
		}
		Player.MouseUp(x2, y2);
		Player.Frame();
	}

	// In a level: dough from its spawner to the oven, then the pizza to the first customer.
	protected static void ServeFirstCustomer()
	{
		Click(272, 838);
		Player.Frames(70);
		Drag(646, 806, 960, 351);
		Player.Frames(30);
	}

	protected static void Click(float x, float y)
	{
		Player.MouseDown(x, y);
		// Press and release go in separate frames, so the game sees both.
		Player.Frame();
		Player.MouseUp(x, y);
		Player.Frame();
	}

	protected static string ScreenText
	{
		get { return string.Join("\n", Player.ScreenLines()); }
	}
}
