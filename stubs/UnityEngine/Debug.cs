// Stand-in for the Unity engine: Debug. Every line goes to standard output.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		private Debug()
		{
		}

		public static void Log(object message)
		{
			Engine.WriteLine(Format(message));
		}

		/// <summary>
		/// Unity marks errors by log type, not by this text prefix.
		/// </summary>
		public static void LogError(object message)
		{
			Engine.WriteLine("Error: " + Format(message));
		}

		public static void LogWarning(object message, Object context)
		{
			Engine.WriteLine("Warning: " + Format(message));
		}

		internal static void LogException(Exception exception)
		{
			Engine.WriteLine(exception.GetType().FullName + ": " + exception.Message);
			Console.Error.WriteLine(exception.ToString());
		}

		private static string Format(object message)
		{
			if (message == null)
			{
				return "Null";
			}
			return message.ToString();
		}
	}
}
