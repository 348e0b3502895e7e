// Stand-in for the Unity engine: the immediate-mode GUI's state and the renderer stand-in.
// Nothing is painted: during Repaint every draw call is recorded with its screen rect and its text or texture name.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	internal sealed class DrawCall
	{
		internal Rect m_rect;
		internal string m_text;
		internal bool m_isTexture;

		internal string ToLine()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4}",
				(int)Math.Round(m_rect.x), (int)Math.Round(m_rect.y), (int)Math.Round(m_rect.width), (int)Math.Round(m_rect.height),
				m_text.Replace("\r", string.Empty).Replace("\n", "\\n"));
		}
	}

	internal static class GuiSystem
	{
		private struct Group
		{
			internal Vector2 m_offset;
			internal Rect m_clip;
		}

		private sealed class LayoutArea
		{
			internal Rect m_rect;
			internal float m_cursor;
			internal Vector2 m_scroll;
			internal int m_scrollDepth;
		}

		internal const float LayoutSpacing = 4.0f;
		internal const float LayoutButtonHeight = 21.0f;

		internal static List<DrawCall> sm_frameDraws = new List<DrawCall>();
		internal static List<DrawCall> sm_lastFrameDraws = new List<DrawCall>();

		internal static Matrix4x4 sm_matrix = Matrix4x4.identity;
		internal static Color sm_color = Color.white;
		internal static int sm_depth;
		internal static GUISkin sm_skin;

		private static readonly List<Group> sm_groups = new List<Group>();
		private static readonly List<LayoutArea> sm_areas = new List<LayoutArea>();
		private static LayoutArea sm_rootArea = new LayoutArea();
		private static int sm_controlBase;
		private static int sm_controlCounter;

		internal static int sm_hotControl;
		internal static int sm_keyboardControl;
		private static readonly Dictionary<string, int> sm_controlNames = new Dictionary<string, int>();
		private static string sm_nextControlName;
		private static string sm_pendingFocus;
		private static readonly Dictionary<KeyValuePair<Type, int>, object> sm_stateObjects = new Dictionary<KeyValuePair<Type, int>, object>();

		internal static void Reset()
		{
			sm_frameDraws = new List<DrawCall>();
			sm_lastFrameDraws = new List<DrawCall>();
			sm_matrix = Matrix4x4.identity;
			sm_color = Color.white;
			sm_depth = 0;
			sm_skin = null;
			sm_groups.Clear();
			sm_areas.Clear();
			sm_controlBase = 0;
			sm_controlCounter = 0;
			sm_hotControl = 0;
			sm_keyboardControl = 0;
			sm_controlNames.Clear();
			sm_nextControlName = null;
			sm_pendingFocus = null;
			sm_stateObjects.Clear();
			GUIStyle.ResetStatics();
			Event.current = null;
		}

		internal static GUISkin Skin
		{
			get
			{
				if (sm_skin == null)
				{
					sm_skin = ScriptableObject.CreateInstance<GUISkin>();
					sm_skin.name = "GameSkin";
				}
				return sm_skin;
			}
		}

		// Called by the engine around every OnGUI call, as Unity's BeginGUI/EndGUI.
		internal static void BeginOnGUI(MonoBehaviour behaviour)
		{
			sm_matrix = Matrix4x4.identity;
			sm_color = Color.white;
			sm_depth = behaviour.m_guiDepth;
			sm_groups.Clear();
			sm_areas.Clear();
			sm_rootArea = new LayoutArea();
			sm_rootArea.m_rect = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
			sm_controlBase = behaviour.m_serial * 10000;
			sm_controlCounter = 0;
			sm_nextControlName = null;
		}

		internal static void EndOnGUI(MonoBehaviour behaviour)
		{
			behaviour.m_guiDepth = sm_depth;
			sm_groups.Clear();
			sm_areas.Clear();
		}

		internal static void BeginFrame()
		{
			sm_frameDraws = new List<DrawCall>();
		}

		internal static void EndFrame()
		{
			sm_lastFrameDraws = sm_frameDraws;
		}

		internal static int GetControlID()
		{
			sm_controlCounter++;
			return sm_controlBase + sm_controlCounter;
		}

		private static bool IsRepaint
		{
			get { return Event.current != null && Event.current.type == EventType.Repaint; }
		}

		internal static Vector2 GroupOffset
		{
			get { return sm_groups.Count == 0 ? Vector2.zero : sm_groups[sm_groups.Count - 1].m_offset; }
		}

		// Unclipped (pre-matrix) coordinates of a point given in the current group.
		internal static Vector2 Unclip(Vector2 p)
		{
			return p + GroupOffset;
		}

		internal static Rect ToScreen(Rect rect)
		{
			Vector2 offset = GroupOffset;
			float x0 = rect.x + offset.x;
			float y0 = rect.y + offset.y;
			float x1 = x0 + rect.width;
			float y1 = y0 + rect.height;
			if (sm_matrix.IsIdentity)
			{
				return new Rect(x0, y0, rect.width, rect.height);
			}
			Vector2[] corners =
			{
				sm_matrix.MultiplyPoint(new Vector2(x0, y0)),
				sm_matrix.MultiplyPoint(new Vector2(x1, y0)),
				sm_matrix.MultiplyPoint(new Vector2(x0, y1)),
				sm_matrix.MultiplyPoint(new Vector2(x1, y1))
			};
			float minX = float.MaxValue;
			float minY = float.MaxValue;
			float maxX = float.MinValue;
			float maxY = float.MinValue;
			foreach (Vector2 c in corners)
			{
				minX = Math.Min(minX, c.x);
				minY = Math.Min(minY, c.y);
				maxX = Math.Max(maxX, c.x);
				maxY = Math.Max(maxY, c.y);
			}
			return new Rect(minX, minY, maxX - minX, maxY - minY);
		}

		private static bool IsClippedAway(Rect rect)
		{
			if (sm_groups.Count == 0)
			{
				return false;
			}
			Rect clip = sm_groups[sm_groups.Count - 1].m_clip;
			Vector2 offset = GroupOffset;
			float x0 = rect.x + offset.x;
			float y0 = rect.y + offset.y;
			return x0 >= clip.xMax || y0 >= clip.yMax || x0 + rect.width <= clip.x || y0 + rect.height <= clip.y;
		}

		// The mouse in the coordinates of the current group (inverse GUI matrix, minus the group offset).
		internal static Vector2 LocalMouse(Event evt)
		{
			Vector2 p = evt.m_screenMousePosition;
			if (!sm_matrix.IsIdentity)
			{
				p = sm_matrix.Inverse().MultiplyPoint(p);
			}
			return p - GroupOffset;
		}

		internal static bool MouseInside(Event evt, Rect rect)
		{
			Vector2 local = LocalMouse(evt);
			if (!rect.Contains(local))
			{
				return false;
			}
			if (sm_groups.Count > 0)
			{
				Rect clip = sm_groups[sm_groups.Count - 1].m_clip;
				return clip.Contains(local + GroupOffset);
			}
			return true;
		}

		internal static void BeginGroup(Rect position)
		{
			Vector2 offset = GroupOffset + new Vector2(position.x, position.y);
			Rect clip = new Rect(offset.x, offset.y, position.width, position.height);
			if (sm_groups.Count > 0)
			{
				Rect parent = sm_groups[sm_groups.Count - 1].m_clip;
				float x0 = Math.Max(clip.x, parent.x);
				float y0 = Math.Max(clip.y, parent.y);
				float x1 = Math.Min(clip.xMax, parent.xMax);
				float y1 = Math.Min(clip.yMax, parent.yMax);
				clip = new Rect(x0, y0, Math.Max(0.0f, x1 - x0), Math.Max(0.0f, y1 - y0));
			}
			Group group = new Group();
			group.m_offset = offset;
			group.m_clip = clip;
			sm_groups.Add(group);
		}

		internal static void EndGroup()
		{
			if (sm_groups.Count == 0)
			{
				Debug.LogError("GUI Error: You are popping more GUIClips than you are pushing. Make sure they are balanced.");
				return;
			}
			sm_groups.RemoveAt(sm_groups.Count - 1);
		}

		private static void Record(Rect rect, string text, bool isTexture)
		{
			if (!IsRepaint || IsClippedAway(rect))
			{
				return;
			}
			if (sm_groups.Count > 0)
			{
				// Only the part inside the group's clip is painted.
				Rect clip = sm_groups[sm_groups.Count - 1].m_clip;
				Vector2 offset = GroupOffset;
				float x0 = Math.Max(rect.x + offset.x, clip.x);
				float y0 = Math.Max(rect.y + offset.y, clip.y);
				rect = new Rect(x0 - offset.x, y0 - offset.y, Math.Min(rect.xMax + offset.x, clip.xMax) - x0, Math.Min(rect.yMax + offset.y, clip.yMax) - y0);
			}
			DrawCall call = new DrawCall();
			call.m_rect = ToScreen(rect);
			call.m_text = text;
			call.m_isTexture = isTexture;
			sm_frameDraws.Add(call);
		}

		internal static void RecordText(Rect rect, string text, GUIStyle style)
		{
			if (string.IsNullOrEmpty(text) || sm_color.a <= 0.0f)
			{
				return;
			}
			if (style != null && style.normal.textColor.a <= 0.0f)
			{
				return;
			}
			Record(rect, text, false);
		}

		internal static void RecordTexture(Rect rect, Texture image)
		{
			if (image == null)
			{
				if (IsRepaint)
				{
					Engine.WarnOnce("null texture passed to GUI.DrawTexture");
				}
				return;
			}
			if (sm_color.a <= 0.0f)
			{
				return;
			}
			string label = image.name;
			if (string.IsNullOrEmpty(label))
			{
				label = string.Format(CultureInfo.InvariantCulture, "<texture {0}x{1}>", image.width, image.height);
			}
			Record(rect, label, true);
		}

		/// <summary>
		/// Here a button answers only the mouse. Unity's buttons also fire on the space key while
		/// they hold keyboard focus, and they set GUI.changed when clicked.
		/// </summary>
		internal static bool DoButton(Rect position, string text, GUIStyle style)
		{
			int id = GetControlID();
			Event evt = Event.current;
			if (evt == null)
			{
				return false;
			}
			switch (evt.type)
			{
				case EventType.MouseDown:
					if (evt.m_button == 0 && MouseInside(evt, position))
					{
						sm_hotControl = id;
						evt.Use();
					}
					break;
				case EventType.MouseUp:
					if (sm_hotControl == id)
					{
						sm_hotControl = 0;
						evt.Use();
						return MouseInside(evt, position);
					}
					break;
				case EventType.Repaint:
					RecordText(position, text, style);
					break;
			}
			return false;
		}

		internal static void SetNextControlName(string name)
		{
			sm_nextControlName = name;
		}

		internal static void FocusControl(string name)
		{
			int id;
			if (name != null && sm_controlNames.TryGetValue(name, out id))
			{
				sm_keyboardControl = id;
				sm_pendingFocus = null;
			}
			else
			{
				sm_pendingFocus = name;
			}
		}

		private static void RegisterName(int id)
		{
			if (sm_nextControlName == null)
			{
				return;
			}
			sm_controlNames[sm_nextControlName] = id;
			if (sm_pendingFocus == sm_nextControlName)
			{
				sm_keyboardControl = id;
				sm_pendingFocus = null;
			}
			sm_nextControlName = null;
		}

		internal static object GetStateObject(Type t, int controlID)
		{
			KeyValuePair<Type, int> key = new KeyValuePair<Type, int>(t, controlID);
			object state;
			if (!sm_stateObjects.TryGetValue(key, out state) || state == null || state.GetType() != t)
			{
				state = Activator.CreateInstance(t, true);
				sm_stateObjects[key] = state;
			}
			return state;
		}

		/// <summary>
		/// Unlike Unity's text field, dragging the mouse does not extend a selection, and an edited
		/// text does not set GUI.changed. A click only places the cursor.
		/// </summary>
		internal static string DoTextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			int id = GetControlID();
			RegisterName(id);
			text = text ?? string.Empty;
			if (maxLength >= 0 && text.Length > maxLength)
			{
				text = text.Substring(0, maxLength);
			}
			TextEditor editor = (TextEditor)GetStateObject(typeof(TextEditor), id);
			if (editor.text != text)
			{
				editor.text = text;
			}
			editor.ClampPos();
			Event evt = Event.current;
			if (sm_keyboardControl == id)
			{
				if (!editor.m_HasFocus && evt != null && evt.type != EventType.Layout)
				{
					editor.OnFocus();
				}
			}
			else
			{
				editor.m_HasFocus = false;
			}
			if (evt != null)
			{
				switch (evt.type)
				{
					case EventType.MouseDown:
						if (evt.m_button == 0 && MouseInside(evt, position))
						{
							sm_hotControl = id;
							if (sm_keyboardControl != id)
							{
								sm_keyboardControl = id;
								editor.m_HasFocus = true;
							}
							editor.pos = editor.selectPos = CursorIndexAt(LocalMouse(evt).x - position.x, position, editor.text, style);
							evt.Use();
						}
						break;
					case EventType.MouseUp:
						if (sm_hotControl == id)
						{
							sm_hotControl = 0;
							evt.Use();
						}
						break;
					case EventType.KeyDown:
						if (sm_keyboardControl == id && HandleKey(evt, editor, maxLength))
						{
							evt.Use();
						}
						break;
					case EventType.Repaint:
						RecordText(position, editor.text, style);
						break;
				}
			}
			editor.graphicalCursorPos = CursorPixelPosition(position, editor.text, editor.pos, style);
			return editor.text;
		}

		/// <summary>
		/// Only the keys listed here and plain characters act. Unity's text editor also extends
		/// selections with Shift, moves by word and handles copy, cut, paste and select-all.
		/// </summary>
		private static bool HandleKey(Event evt, TextEditor editor, int maxLength)
		{
			switch (evt.keyCode)
			{
				case KeyCode.Backspace:
					editor.Backspace();
					return true;
				case KeyCode.Delete:
					editor.Delete();
					return true;
				case KeyCode.LeftArrow:
					editor.MoveLeft();
					return true;
				case KeyCode.RightArrow:
					editor.MoveRight();
					return true;
				case KeyCode.Home:
					editor.MoveTextStart();
					return true;
				case KeyCode.End:
					editor.MoveTextEnd();
					return true;
				case KeyCode.Return:
				case KeyCode.KeypadEnter:
					if (!editor.multiline)
					{
						return false;
					}
					editor.Insert('\n', maxLength);
					return true;
			}
			char c = evt.m_character;
			if (c == '\0' || c == '\n' || c == '\r' || c == '\t' || char.IsControl(c))
			{
				return false;
			}
			editor.Insert(c, maxLength);
			return true;
		}

		private static float AlignedX(Rect position, float textWidth, GUIStyle style)
		{
			switch (style == null ? TextAnchor.UpperLeft : style.alignment)
			{
				case TextAnchor.UpperCenter:
				case TextAnchor.MiddleCenter:
				case TextAnchor.LowerCenter:
					return (position.width - textWidth) / 2.0f;
				case TextAnchor.UpperRight:
				case TextAnchor.MiddleRight:
				case TextAnchor.LowerRight:
					return position.width - textWidth;
				default:
					return 0.0f;
			}
		}

		private static float AlignedY(Rect position, float textHeight, GUIStyle style)
		{
			switch (style == null ? TextAnchor.UpperLeft : style.alignment)
			{
				case TextAnchor.MiddleLeft:
				case TextAnchor.MiddleCenter:
				case TextAnchor.MiddleRight:
					return (position.height - textHeight) / 2.0f;
				case TextAnchor.LowerLeft:
				case TextAnchor.LowerCenter:
				case TextAnchor.LowerRight:
					return position.height - textHeight;
				default:
					return 0.0f;
			}
		}

		// Cursor position relative to the field's rect, as Unity's TextEditor.graphicalCursorPos.
		private static Vector2 CursorPixelPosition(Rect position, string text, int index, GUIStyle style)
		{
			GUIStyle s = style ?? GUIStyle.none;
			float x = AlignedX(position, s.MeasureWidth(text), s) + s.MeasureWidth(text.Substring(0, Math.Min(index, text.Length)));
			float y = AlignedY(position, s.LineHeight, s);
			return new Vector2(x, y);
		}

		private static int CursorIndexAt(float localX, Rect position, string text, GUIStyle style)
		{
			GUIStyle s = style ?? GUIStyle.none;
			float x = localX - AlignedX(position, s.MeasureWidth(text), s);
			float charWidth = Math.Max(1.0f, s.FontSize * 0.5f);
			int index = (int)Math.Round(x / charWidth);
			return Math.Max(0, Math.Min(text.Length, index));
		}

		// GUILayout: controls stack down the current area.
		internal static void BeginArea(Rect screenRect)
		{
			LayoutArea area = new LayoutArea();
			area.m_rect = screenRect;
			sm_areas.Add(area);
			BeginGroup(screenRect);
		}

		internal static void EndArea()
		{
			if (sm_areas.Count == 0)
			{
				Debug.LogError("You are pushing more GUIClips than you are popping. Make sure they are balanced.");
				return;
			}
			sm_areas.RemoveAt(sm_areas.Count - 1);
			EndGroup();
		}

		/// <summary>
		/// Unlike Unity's GUILayout.BeginScrollView, nothing is drawn or clipped, and no scrollbar
		/// or scroll wheel changes the position. The position passed in comes back as is and only
		/// shifts the rects that NextLayoutRect hands out.
		/// </summary>
		internal static Vector2 BeginScrollView(Vector2 scrollPosition)
		{
			if (sm_areas.Count > 0)
			{
				LayoutArea area = sm_areas[sm_areas.Count - 1];
				area.m_scroll = scrollPosition;
				area.m_scrollDepth++;
			}
			return scrollPosition;
		}

		internal static void EndScrollView()
		{
			if (sm_areas.Count > 0)
			{
				LayoutArea area = sm_areas[sm_areas.Count - 1];
				if (area.m_scrollDepth > 0)
				{
					area.m_scrollDepth--;
				}
				if (area.m_scrollDepth == 0)
				{
					area.m_scroll = Vector2.zero;
				}
			}
		}

		/// <summary>
		/// Each call places its control at once under the previous one, at full area width and
		/// LayoutSpacing apart. Unity instead measures all layout controls in the Layout event and
		/// places them in later events.
		/// </summary>
		internal static Rect NextLayoutRect(float height)
		{
			LayoutArea area = sm_areas.Count == 0 ? sm_rootArea : sm_areas[sm_areas.Count - 1];
			Rect rect = new Rect(-area.m_scroll.x, area.m_cursor - area.m_scroll.y, area.m_rect.width, height);
			area.m_cursor += height + LayoutSpacing;
			return rect;
		}
	}
}
