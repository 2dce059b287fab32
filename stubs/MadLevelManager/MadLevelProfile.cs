// Stand-in for Mad Level Manager: MadLevelProfile, level and profile flags kept in PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

namespace MadLevelManager
{
	/// <summary>
	/// Every flag is a PlayerPrefs int under a key starting with "madlevel:". PlayerPrefs cannot list
	/// its keys, so the keys written are also kept in the PlayerPrefs string "madlevel:keys" (one per
	/// line); Reset deletes exactly those.
	/// </summary>
	public static class MadLevelProfile
	{
		private const string Prefix = "madlevel:";
		private const string KeyIndex = Prefix + "keys";
		private const string CompletedProperty = "@completed";

		public static bool GetLevelBoolean(string levelName, string property)
		{
			return GetFlag(LevelKey(levelName, property));
		}

		public static void SetLevelBoolean(string levelName, string property, bool val)
		{
			SetFlag(LevelKey(levelName, property), val);
		}

		public static bool GetProfileBoolean(string key)
		{
			return GetFlag(Prefix + "profile:" + key);
		}

		public static void SetProfileBoolean(string key, bool val)
		{
			SetFlag(Prefix + "profile:" + key, val);
		}

		public static bool IsCompleted(string levelName)
		{
			return GetLevelBoolean(levelName, CompletedProperty);
		}

		public static void SetCompleted(string levelName, bool completed)
		{
			SetLevelBoolean(levelName, CompletedProperty, completed);
		}

		/// <summary>
		/// Deletes every flag this profile wrote; other PlayerPrefs keys stay.
		/// </summary>
		public static void Reset()
		{
			foreach (string key in IndexedKeys())
			{
				PlayerPrefs.DeleteKey(key);
			}
			PlayerPrefs.DeleteKey(KeyIndex);
		}

		private static string LevelKey(string levelName, string property)
		{
			return Prefix + "level:" + levelName + ":" + property;
		}

		private static bool GetFlag(string key)
		{
			return PlayerPrefs.GetInt(key, 0) != 0;
		}

		private static void SetFlag(string key, bool val)
		{
			List<string> keys = IndexedKeys();
			if (!keys.Contains(key))
			{
				keys.Add(key);
				PlayerPrefs.SetString(KeyIndex, string.Join("\n", keys));
			}
			PlayerPrefs.SetInt(key, val ? 1 : 0);
		}

		private static List<string> IndexedKeys()
		{
			List<string> keys = new List<string>();
			string index = PlayerPrefs.GetString(KeyIndex, "");
			foreach (string key in index.Split('\n'))
			{
				if (key.Length > 0)
				{
					keys.Add(key);
				}
			}
			return keys;
		}
	}
}
