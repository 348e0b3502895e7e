// Stand-in for the Unity engine: GUIStyle, GUIStyleState, GUIContent, GUISkin and GUISettings.
// Text is measured with a fixed-width estimate from the font's pixel size.
using System;

namespace UnityEngine
{
	[Serializable]
	public sealed class GUIStyleState
	{
		[SerializeField]
		private Color m_textColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

		public Color textColor
		{
			get { return m_textColor; }
			set { m_textColor = value; }
		}
	}

	[Serializable]
	public sealed class GUIStyle
	{
		private static GUIStyle sm_none;

		[SerializeField]
		private GUIStyleState m_normal = new GUIStyleState();
		[SerializeField]
		private Font m_font;
		[SerializeField]
		private TextAnchor m_alignment;
		[SerializeField]
		private bool m_wordWrap;

		public GUIStyle()
		{
		}

		// A copy with its own state: changing one does not change the other.
		public GUIStyle(GUIStyle other)
		{
			m_normal.textColor = other.m_normal.textColor;
			m_font = other.m_font;
			m_alignment = other.m_alignment;
			m_wordWrap = other.m_wordWrap;
		}

		public static GUIStyle none
		{
			get
			{
				if (sm_none == null)
				{
					sm_none = new GUIStyle();
				}
				return sm_none;
			}
		}

		public GUIStyleState normal
		{
			get { return m_normal; }
			set { m_normal = value; }
		}

		public Font font
		{
			get { return m_font; }
			set { m_font = value; }
		}

		public TextAnchor alignment
		{
			get { return m_alignment; }
			set { m_alignment = value; }
		}

		public bool wordWrap
		{
			get { return m_wordWrap; }
			set { m_wordWrap = value; }
		}

		/// <summary>
		/// Unity's CalcSize also adds the style's padding. This stub has no padding, so the size is
		/// the text estimate alone.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			return MeasureText(content == null ? string.Empty : content.text);
		}

		internal int FontSize
		{
			get { return m_font == null ? 13 : m_font.Size; }
		}

		internal float LineHeight
		{
			get { return (float)Math.Ceiling(FontSize * 1.2f); }
		}

		// Width of one line of text: half the pixel size per character.
		internal float MeasureWidth(string text)
		{
			return (float)Math.Ceiling(FontSize * 0.5f * (text ?? string.Empty).Length);
		}

		internal Vector2 MeasureText(string text)
		{
			string[] lines = (text ?? string.Empty).Replace("\r", string.Empty).Split('\n');
			float width = 0.0f;
			foreach (string line in lines)
			{
				width = Math.Max(width, MeasureWidth(line));
			}
			return new Vector2(width, LineHeight * lines.Length);
		}

		internal static void ResetStatics()
		{
			sm_none = null;
		}
	}

	[Serializable]
	public sealed class GUIContent
	{
		[SerializeField]
		private string m_text = string.Empty;

		public GUIContent()
		{
		}

		/// <summary>
		/// This constructor is public in Unity but internal here.
		/// </summary>
		internal GUIContent(string text)
		{
			m_text = text ?? string.Empty;
		}

		public string text
		{
			get { return m_text; }
			set { m_text = value ?? string.Empty; }
		}
	}

	public sealed class GUISettings
	{
		private Color m_cursorColor = Color.white;
		private Color m_selectionColor = new Color(0.5f, 0.5f, 1.0f, 1.0f);

		internal GUISettings()
		{
		}

		public Color cursorColor
		{
			get { return m_cursorColor; }
			set { m_cursorColor = value; }
		}

		public Color selectionColor
		{
			get { return m_selectionColor; }
			set { m_selectionColor = value; }
		}
	}

	/// <summary>
	/// Unity's GUISkin also holds a font and the built-in styles such as label, button and box.
	/// This stub holds only the settings.
	/// </summary>
	public sealed class GUISkin : ScriptableObject
	{
		private GUISettings m_settings = new GUISettings();

		public GUISettings settings
		{
			get { return m_settings; }
		}
	}
}
