/*
 * Every result is computed afresh from Screen.width and Screen.height at call time, so a
 * resolution change shows on the next call; the text helpers create the TextHelper singleton on
 * first use.
 */
namespace UnityEngine
{
	// The game's helpers: screen fractions to pixels on the 1920x1080 design, and translated texts.
	public static class Util
	{
		public static Rect ConvertToScreen(Vector2 pos, Vector2 size)
		{
			return new Rect(pos.x * Screen.width, pos.y * Screen.height, size.x * Screen.width, size.y * Screen.height);
		}

		public static Rect ConvertToScreen(Rect rect)
		{
			return ConvertToScreen(new Vector2(rect.x, rect.y), new Vector2(rect.width, rect.height));
		}

		public static Vector2 GetDefaultRes()
		{
			return new Vector2(1920.0f, 1080.0f);
		}

		public static Vector2 GetScreenVect()
		{
			return new Vector2(Screen.width, Screen.height);
		}

		/// <summary>
		/// Design aspect over screen aspect: 1 on any 16:9 screen, about 1.42 on 1280x1024 (1.778 /
		/// 1.25), and below 1 on wider screens.
		/// </summary>
		public static float ResolutionCoef()
		{
			return (GetDefaultRes().x / GetDefaultRes().y) / ((float)Screen.width / Screen.height);
		}

		public static string Translate(this string id)
		{
			return Singleton<TextHelper>.Instance().Translate(id);
		}

		public static bool CanTranslate(string id)
		{
			return Singleton<TextHelper>.Instance().HasWord(id);
		}

		/// <summary>
		/// Only the first newline splits: "a\nb\nc" gives "a" and "b\nc".
		/// </summary>
		public static void SplitLines(string text, out string line1, out string line2)
		{
			int split = text.IndexOf('\n');
			line1 = split < 0 ? text : text.Substring(0, split);
			line2 = split < 0 ? string.Empty : text.Substring(split + 1);
		}

		public static void OpenURL(string url)
		{
			Application.OpenURL(url);
		}
	}
}
