namespace HappyChef2.Tests;

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Each game test starts from a reset engine, fresh game singletons and an empty save folder.
public abstract class GameTest : IDisposable
{
	private readonly string m_folder = Path.Combine(Path.GetTempPath(), "hc2_" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(m_folder);
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_folder);
		Restart();
	}

	public void Dispose()
	{
		Restart();
		Directory.Delete(m_folder, true);
	}

	// Ends the running game as a quit would (the profile is saved) and forgets the plain singletons.
	// SingleInstance keeps its lock: it stands for this one running copy of the game.
	protected static void Restart()
	{
		Player.Reset();
		ResolutionHelper.ClearInvocationList();
		foreach (Type type in typeof(Profile).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType
			&& t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>) && t != typeof(SingleInstance)))
		{
			type.BaseType.GetField("sm_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
	}

	protected static void Boot()
	{
		Player.Start("LogoMenu");
		Player.Frames(300);
	}

	protected static void Click(float x, float y)
	{
		Player.MouseDown(x, y);
		Player.Frame();
		Player.MouseUp(x, y);
		Player.Frame();
	}

	protected static string ScreenText
	{
		get { return string.Join("\n", Player.ScreenLines()); }
	}
}
