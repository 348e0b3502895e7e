// Stand-in for the Unity engine: Input, fed by the host (UnityEngine.Player) once a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		// Mouse in screen pixels, origin top-left (as the host gives it).
		internal static Vector2 sm_mouse;
		internal static readonly bool[] sm_button = new bool[3];
		internal static readonly bool[] sm_buttonDown = new bool[3];
		internal static readonly bool[] sm_buttonUp = new bool[3];
		internal static readonly HashSet<KeyCode> sm_keysDown = new HashSet<KeyCode>();
		internal static float sm_scroll;

		private Input()
		{
		}

		// Origin bottom-left, as in Unity.
		public static Vector3 mousePosition
		{
			get { return new Vector3(sm_mouse.x, Screen.height - sm_mouse.y, 0.0f); }
		}

		public static bool GetMouseButton(int button)
		{
			return button >= 0 && button < sm_button.Length && sm_button[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button >= 0 && button < sm_buttonDown.Length && sm_buttonDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button >= 0 && button < sm_buttonUp.Length && sm_buttonUp[button];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return sm_keysDown.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			// Only the scroll-wheel axis exists here. Unity's default input settings also define
			// Horizontal, Vertical, Mouse X and others, which would not throw there.
			switch (axisName)
			{
				case "Mouse ScrollWheel":
					return sm_scroll;
				default:
					throw new ArgumentException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Project Settings -> Input");
			}
		}

		internal static void ClearFrame()
		{
			for (int i = 0; i < sm_buttonDown.Length; i++)
			{
				sm_buttonDown[i] = false;
				sm_buttonUp[i] = false;
			}
			sm_keysDown.Clear();
			sm_scroll = 0.0f;
		}

		internal static void Reset()
		{
			ClearFrame();
			for (int i = 0; i < sm_button.Length; i++)
			{
				sm_button[i] = false;
			}
			sm_mouse = Vector2.zero;
		}
	}
}
