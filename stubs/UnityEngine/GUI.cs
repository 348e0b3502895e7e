// Stand-in for the Unity engine: GUI. Draw calls are recorded (see GuiSystem); Button answers a click inside its
// rect (pressed and released on it); TextField edits its text with the typed keys while it has keyboard focus.
namespace UnityEngine
{
	public class GUI
	{
		public static Color color
		{
			get { return GuiSystem.sm_color; }
			set { GuiSystem.sm_color = value; }
		}

		public static Matrix4x4 matrix
		{
			get { return GuiSystem.sm_matrix; }
			set { GuiSystem.sm_matrix = value; }
		}

		// Orders the OnGUI callbacks of different behaviours: lower depth is drawn last, on top.
		public static int depth
		{
			get { return GuiSystem.sm_depth; }
			set { GuiSystem.sm_depth = value; }
		}

		public static GUISkin skin
		{
			get { return GuiSystem.Skin; }
			set { GuiSystem.sm_skin = value; }
		}

		public static void BeginGroup(Rect position)
		{
			GuiSystem.BeginGroup(position);
		}

		public static void EndGroup()
		{
			GuiSystem.EndGroup();
		}

		public static void Box(Rect position, string text)
		{
			GuiSystem.GetControlID();
			GuiSystem.RecordText(position, text, null);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			GuiSystem.RecordText(position, text, style);
		}

		public static bool Button(Rect position, string text)
		{
			return GuiSystem.DoButton(position, text, null);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return GuiSystem.DoButton(position, text, style);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			GuiSystem.RecordTexture(position, image);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			GuiSystem.RecordTexture(position, image);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			GuiSystem.RecordTexture(position, image);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
		{
			GuiSystem.RecordTexture(position, image);
		}

		public static void SetNextControlName(string name)
		{
			GuiSystem.SetNextControlName(name);
		}

		public static void FocusControl(string name)
		{
			GuiSystem.FocusControl(name);
		}

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			return GuiSystem.DoTextField(position, text, maxLength, style);
		}
	}
}
