// Stand-in for the Unity engine: Color.
namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black
		{
			get { return new Color(0.0f, 0.0f, 0.0f, 1.0f); }
		}

		public static Color clear
		{
			get { return new Color(0.0f, 0.0f, 0.0f, 0.0f); }
		}

		public static Color white
		{
			get { return new Color(1.0f, 1.0f, 1.0f, 1.0f); }
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}
