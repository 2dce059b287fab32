// Stand-in for Mad Level Manager: MadLevel, the level list and level loading.
using System.Collections.Generic;
using UnityEngine;

namespace MadLevelManager
{
	/// <summary>
	/// The level list comes from the game data file Data/levels.txt (one level name per line, in
	/// play order). Every listed level counts as Type.Level in the group defaultGroupName.
	/// </summary>
	public static class MadLevel
	{
		public const string defaultGroupName = "(default)";

		public enum Type
		{
			Level = 1
		}

		private static List<string> levelNames;
		private static string current;
		private static string lastSeenLoadedLevel;

		static MadLevel()
		{
			Engine.Resetting += Clear;
		}

		private static void Clear()
		{
			levelNames = null;
			current = null;
			lastSeenLoadedLevel = null;
		}

		/// <summary>
		/// The level last loaded through LoadLevelByName, or the loaded scene when that scene is a
		/// level of the list (e.g. loaded straight by the host).
		/// </summary>
		public static string currentLevelName
		{
			get
			{
				string loaded = Application.loadedLevelName;
				if (loaded != lastSeenLoadedLevel)
				{
					lastSeenLoadedLevel = loaded;
					if (Levels().Contains(loaded))
					{
						current = loaded;
					}
				}
				return current;
			}
		}

		public static void LoadLevelByName(string levelName)
		{
			current = levelName;
			Application.LoadLevel(levelName);
		}

		public static string[] GetAllLevelNames(Type type, string group)
		{
			if (type != Type.Level || group != defaultGroupName)
			{
				return new string[0];
			}
			return Levels().ToArray();
		}

		public static bool HasNext(Type levelType)
		{
			return GetNextLevelName(levelType) != null;
		}

		/// <summary>
		/// The level after currentLevelName in the list; null when the current level is the last
		/// one or is not a level of the list.
		/// </summary>
		public static string GetNextLevelName(Type type)
		{
			if (type != Type.Level)
			{
				return null;
			}
			List<string> levels = Levels();
			int index = levels.IndexOf(currentLevelName);
			if (index < 0 || index + 1 >= levels.Count)
			{
				return null;
			}
			return levels[index + 1];
		}

		private static List<string> Levels()
		{
			if (levelNames == null)
			{
				levelNames = new List<string>();
				string text = Engine.ReadData("Data/levels.txt");
				if (text != null)
				{
					foreach (string line in text.Split('\n'))
					{
						string name = line.Trim();
						if (name.Length > 0)
						{
							levelNames.Add(name);
						}
					}
				}
			}
			return levelNames;
		}
	}
}
