// Stand-in for the Unity engine: GUILayout. Controls stack down the current area, each as wide as the area.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal enum Type
		{
			fixedHeight
		}

		internal Type m_type;
		internal float m_value;

		internal GUILayoutOption(Type type, float value)
		{
			m_type = type;
			m_value = value;
		}
	}

	public class GUILayout
	{
		public static void BeginArea(Rect screenRect)
		{
			GuiSystem.BeginArea(screenRect);
		}

		public static void EndArea()
		{
			GuiSystem.EndArea();
		}

		/// <summary>
		/// The style argument is ignored here; Unity draws the scroll view's background with it.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style)
		{
			return GuiSystem.BeginScrollView(scrollPosition);
		}

		public static void EndScrollView()
		{
			GuiSystem.EndScrollView();
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			float height = GuiSystem.LayoutButtonHeight;
			if (options != null)
			{
				foreach (GUILayoutOption option in options)
				{
					if (option != null && option.m_type == GUILayoutOption.Type.fixedHeight)
					{
						height = option.m_value;
					}
				}
			}
			Rect rect = GuiSystem.NextLayoutRect(height);
			return GuiSystem.DoButton(rect, text, null);
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption(GUILayoutOption.Type.fixedHeight, height);
		}
	}
}
