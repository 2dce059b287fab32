// Stand-in for the Unity engine: Debug, console logging through Engine.Print.
namespace UnityEngine
{
	public class Debug
	{
		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Engine.Print("[log] " + Text(message));
		}

		public static void LogWarning(object message)
		{
			Engine.Print("[warning] " + Text(message));
		}

		public static void LogError(object message)
		{
			Engine.Print("[error] " + Text(message));
		}
	}
}
