// Stand-in for the Unity engine: Application (scenes load at the end of the frame, Quit ends the run).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		internal static string sm_loadedLevelName = string.Empty;
		internal static readonly List<string> sm_openedUrls = new List<string>();

		private Application()
		{
		}

		// The build output's Assets folder.
		public static string dataPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Assets").Replace('\\', '/'); }
		}

		public static string loadedLevelName
		{
			get { return sm_loadedLevelName; }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "en": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "it": return SystemLanguage.Italian;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
					// No language set (the invariant culture): the player reports English, as on a default system.
					case "iv": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void LoadLevel(string name)
		{
			Engine.QueueLoad(name, false, null);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.QueueLoad(name, true, null);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation operation = new AsyncOperation();
			if (!Engine.QueueLoad(levelName, false, operation))
			{
				return null;
			}
			return operation;
		}

		public static void Quit()
		{
			Engine.RequestQuit();
		}

		// No browser here: the address is kept for the host (Player.OpenedUrls).
		public static void OpenURL(string url)
		{
			sm_openedUrls.Add(url);
		}
	}
}
