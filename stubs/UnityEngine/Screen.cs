// Stand-in for the Unity engine: Screen, a 1920 x 1080 full-screen display unless SetResolution says otherwise.
namespace UnityEngine
{
	public sealed class Screen
	{
		internal const int DefaultWidth = 1920;
		internal const int DefaultHeight = 1080;

		private static int sm_width = DefaultWidth;
		private static int sm_height = DefaultHeight;
		private static bool sm_fullScreen = true;
		private static bool sm_showCursor = true;

		private Screen()
		{
		}

		public static int width
		{
			get { return sm_width; }
		}

		public static int height
		{
			get { return sm_height; }
		}

		public static bool fullScreen
		{
			get { return sm_fullScreen; }
			set { sm_fullScreen = value; }
		}

		public static bool showCursor
		{
			get { return sm_showCursor; }
			set { sm_showCursor = value; }
		}

		/// <summary>
		/// The new size takes effect at once here, whereas Unity applies a resolution switch only
		/// when the current frame has finished.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			if (width > 0 && height > 0)
			{
				sm_width = width;
				sm_height = height;
			}
			sm_fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			sm_width = DefaultWidth;
			sm_height = DefaultHeight;
			sm_fullScreen = true;
			sm_showCursor = true;
		}
	}
}
