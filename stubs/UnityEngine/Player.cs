// Stand-in for the Unity engine: the host API (not Unity's). It plays the part of Unity's player loop for the
// example and the tests: start at a scene, run frames, feed the mouse and keyboard, read what the last frame drew.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Player
	{
		private static readonly List<Event> sm_events = new List<Event>();
		private static readonly List<Action> sm_input = new List<Action>();
		private static bool? sm_focus;

		// Loads a scene now (as the player does with the first scene of the build).
		public static void Start(string scene)
		{
			Engine.LoadScene(scene, false);
		}

		// Runs one frame: input, Start, Update, coroutines, animations, OnGUI per event, end-of-frame destroys and loads.
		public static void Frame()
		{
			if (Engine.sm_hasQuit)
			{
				return;
			}
			List<Event> events = new List<Event>();
			foreach (Action apply in sm_input)
			{
				int before = sm_events.Count;
				apply();
				for (int i = before; i < sm_events.Count; i++)
				{
					events.Add(sm_events[i]);
				}
			}
			sm_input.Clear();
			sm_events.Clear();
			bool? focus = sm_focus;
			sm_focus = null;
			Engine.Frame(events, focus);
		}

		// Runs n frames.
		public static void Frames(int count)
		{
			for (int i = 0; i < count && !IsQuit; i++)
			{
				Frame();
			}
		}

		// Mouse input for the next frame, in pixels with the origin at the top-left of the 1920 x 1080 screen.
		public static void MouseDown(float x, float y)
		{
			sm_input.Add(() =>
			{
				Input.sm_mouse = new Vector2(x, y);
				if (!Input.sm_button[0])
				{
					Input.sm_button[0] = true;
					Input.sm_buttonDown[0] = true;
					AddMouseEvent(EventType.MouseDown, x, y);
				}
			});
		}

		public static void MouseUp(float x, float y)
		{
			sm_input.Add(() =>
			{
				Input.sm_mouse = new Vector2(x, y);
				if (Input.sm_button[0])
				{
					Input.sm_button[0] = false;
					Input.sm_buttonUp[0] = true;
					AddMouseEvent(EventType.MouseUp, x, y);
				}
			});
		}

		public static void MouseMove(float x, float y)
		{
			sm_input.Add(() =>
			{
				Input.sm_mouse = new Vector2(x, y);
				if (Input.sm_button[0])
				{
					AddMouseEvent(EventType.MouseDrag, x, y);
				}
			});
		}

		// Mouse wheel for the next frame (Input.GetAxis("Mouse ScrollWheel")).
		public static void Scroll(float delta)
		{
			sm_input.Add(() =>
			{
				Input.sm_scroll += delta;
				Event evt = new Event(EventType.ScrollWheel);
				evt.m_screenMousePosition = Input.sm_mouse;
				evt.m_scrollDelta = delta;
				sm_events.Add(evt);
			});
		}

		// Presses and releases keys together during the next frame (modifiers first, e.g. LeftAlt, Return): Input.GetKeyDown
		// and a KeyDown event each. Alt+Return is also the player's own full-screen switch: it flips Screen.fullScreen.
		public static void Key(params KeyCode[] keys)
		{
			sm_input.Add(() =>
			{
				foreach (KeyCode key in keys)
				{
					AddKey(key, CharacterOf(key));
				}
				if (Array.IndexOf(keys, KeyCode.Return) >= 0 && (Array.IndexOf(keys, KeyCode.LeftAlt) >= 0 || Array.IndexOf(keys, KeyCode.RightAlt) >= 0))
				{
					Screen.fullScreen = !Screen.fullScreen;
				}
			});
		}

		// Types characters during the next frame: one KeyDown event per character.
		public static void Type(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			sm_input.Add(() =>
			{
				foreach (char c in text)
				{
					AddKey(KeyOf(c), c);
				}
			});
		}

		// The application gains or loses focus before the next frame's Update (OnApplicationFocus, OnApplicationPause).
		public static void Focus(bool focused)
		{
			sm_focus = focused;
		}

		// What the last frame drew, one line per draw call: "x y w h text" or "x y w h textureName".
		public static List<string> ScreenLines()
		{
			List<string> lines = new List<string>();
			foreach (DrawCall call in GuiSystem.sm_lastFrameDraws)
			{
				lines.Add(call.ToLine());
			}
			return lines;
		}

		// True once Application.Quit has run its course (OnApplicationQuit, then OnDestroy of every object).
		public static bool IsQuit
		{
			get { return Engine.sm_hasQuit; }
		}

		public static string LoadedScene
		{
			get { return Application.sm_loadedLevelName; }
		}

		// Exceptions thrown by scripts' messages and coroutines since the last reset (they are logged, as Unity does).
		public static IReadOnlyList<Exception> Exceptions
		{
			get { return Engine.sm_exceptions; }
		}

		// Addresses given to Application.OpenURL since the last reset.
		public static IReadOnlyList<string> OpenedUrls
		{
			get { return Application.sm_openedUrls; }
		}

		// Destroys every object (OnDestroy runs) and clears the engine's state: asset cache, time, input, GUI, quit flag.
		public static void Reset()
		{
			sm_input.Clear();
			sm_events.Clear();
			sm_focus = null;
			Engine.Reset();
		}

		private static void AddMouseEvent(EventType type, float x, float y)
		{
			Event evt = new Event(type);
			evt.m_screenMousePosition = new Vector2(x, y);
			evt.m_button = 0;
			sm_events.Add(evt);
		}

		private static void AddKey(KeyCode key, char character)
		{
			if (key != KeyCode.None)
			{
				Input.sm_keysDown.Add(key);
			}
			Event evt = new Event(EventType.KeyDown);
			evt.keyCode = key;
			evt.m_character = character;
			evt.m_screenMousePosition = Input.sm_mouse;
			sm_events.Add(evt);
		}

		private static char CharacterOf(KeyCode key)
		{
			if (key >= KeyCode.A && key <= KeyCode.Z)
			{
				return (char)('a' + (key - KeyCode.A));
			}
			if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9)
			{
				return (char)('0' + (key - KeyCode.Alpha0));
			}
			if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9)
			{
				return (char)('0' + (key - KeyCode.Keypad0));
			}
			switch (key)
			{
				case KeyCode.Space: return ' ';
				case KeyCode.Return: return '\n';
				case KeyCode.KeypadEnter: return '\n';
				case KeyCode.Tab: return '\t';
				default:
					int code = (int)key;
					return code >= 33 && code <= 126 ? (char)code : '\0';
			}
		}

		private static KeyCode KeyOf(char c)
		{
			if (c >= 'a' && c <= 'z')
			{
				return KeyCode.A + (c - 'a');
			}
			if (c >= 'A' && c <= 'Z')
			{
				return KeyCode.A + (c - 'A');
			}
			if (c >= '0' && c <= '9')
			{
				return KeyCode.Alpha0 + (c - '0');
			}
			switch (c)
			{
				case ' ': return KeyCode.Space;
				case '\n': return KeyCode.Return;
				case '\r': return KeyCode.Return;
				case '\t': return KeyCode.Tab;
				case '\b': return KeyCode.Backspace;
			}
			if (c >= 33 && c <= 126 && Enum.IsDefined(typeof(KeyCode), (int)c))
			{
				return (KeyCode)c;
			}
			return KeyCode.None;
		}
	}
}
