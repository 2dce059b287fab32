// Stand-in for the Unity engine: Application, the data folder, level loading and quitting.
using System;
using System.IO;

namespace UnityEngine
{
	public class Application
	{
		// GAME_DATA_PATH if set, else ~/.local/share/planet-hero-data; created when asked for.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
					path = Path.Combine(home, ".local", "share", "planet-hero-data");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;

		public static void LoadLevel(string name)
		{
			Engine.LoadScene(name);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
			Engine.Print("[quit]");
		}
	}
}
