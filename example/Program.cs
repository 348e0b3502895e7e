// The start: plays the part of Unity's player. It loads the first scene (LogoMenu, whose LogoMenu object boots the
// game), then runs frames and feeds input as standard input asks, until "quit", the end of input, or the game quits.
//   wait N            run N frames (1/30 s each)
//   click X Y         press the left button at X,Y (pixels, origin top-left) for a frame, then release
//   drag X1 Y1 X2 Y2  press at the first point, move to the second over a few frames with the button held, release
//   key NAME          press and release a KeyCode (Return, Escape, ...); keys held together are joined by "+", modifiers
//                     first: "key Alt+Return" is the player's full-screen switch (Alt stands for LeftAlt)
//   type TEXT         type the characters
//   screen            print what the last frame drew: x y w h and the text, or the texture's name, one line each
//   quit
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	private const int DragSteps = 5;

	public static int Main()
	{
		Player.Start("LogoMenu");
		string line;
		while (!Player.IsQuit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
			{
				continue;
			}
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? string.Empty : line.Substring(space + 1);
			if (command == "quit")
			{
				break;
			}
			if (!Run(command, rest))
			{
				Console.Error.WriteLine("unknown or malformed command: " + line);
			}
		}
		// Closing the player's window quits the game as Application.Quit does (OnApplicationQuit, OnDestroy).
		if (!Player.IsQuit)
		{
			Application.Quit();
			Player.Frame();
		}
		return 0;
	}

	private static bool Run(string command, string rest)
	{
		string[] args = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		switch (command)
		{
			case "wait":
			{
				int frames;
				if (args.Length != 1 || !int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out frames))
				{
					return false;
				}
				Player.Frames(frames);
				return true;
			}
			case "click":
			{
				float[] p = Numbers(args, 2);
				if (p == null)
				{
					return false;
				}
				Player.MouseDown(p[0], p[1]);
				Player.Frame();
				Player.MouseUp(p[0], p[1]);
				Player.Frame();
				return true;
			}
			case "drag":
			{
				float[] p = Numbers(args, 4);
				if (p == null)
				{
					return false;
				}
				Player.MouseDown(p[0], p[1]);
				Player.Frame();
				for (int i = 1; i <= DragSteps; i++)
				{
					float t = (float)i / DragSteps;
					Player.MouseMove(p[0] + (p[2] - p[0]) * t, p[1] + (p[3] - p[1]) * t);
					Player.Frame();
				}
				Player.MouseUp(p[2], p[3]);
				Player.Frame();
				return true;
			}
			case "key":
			{
				string[] names = args.Length == 1 ? args[0].Split('+') : new string[0];
				KeyCode[] keys = new KeyCode[names.Length];
				for (int i = 0; i < names.Length; i++)
				{
					if (names[i].Equals("Alt", StringComparison.OrdinalIgnoreCase))
					{
						keys[i] = KeyCode.LeftAlt;
					}
					else if (!Enum.TryParse(names[i], true, out keys[i]) || !Enum.IsDefined(typeof(KeyCode), keys[i]))
					{
						return false;
					}
				}
				if (keys.Length == 0)
				{
					return false;
				}
				Player.Key(keys);
				Player.Frame();
				return true;
			}
			case "type":
				Player.Type(rest);
				Player.Frame();
				return true;
			case "screen":
				foreach (string drawn in Player.ScreenLines())
				{
					Console.WriteLine(drawn);
				}
				return true;
			default:
				return false;
		}
	}

	private static float[] Numbers(string[] args, int count)
	{
		if (args.Length != count)
		{
			return null;
		}
		float[] values = new float[count];
		for (int i = 0; i < count; i++)
		{
			if (!float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
			{
				return null;
			}
		}
		return values;
	}
}
