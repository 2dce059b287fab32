// Stand-in for the Unity engine: PlayerPrefs, small settings kept in persistentDataPath/playerprefs.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static Store s_store;
		static string s_path;

		// The store of the current data folder; read again whenever the folder changes.
		static Store Current
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (s_store == null || s_path != path)
				{
					s_path = path;
					s_store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : null;
					if (s_store == null) s_store = new Store();
				}
				return s_store;
			}
		}

		internal static void Invalidate()
		{
			s_store = null;
			s_path = null;
		}

		static void Remove(Store store, string key)
		{
			store.ints.Remove(key);
			store.strings.Remove(key);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Current.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Store store = Current;
			Remove(store, key);
			store.ints[key] = value;
			Save();
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Current.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Store store = Current;
			Remove(store, key);
			store.strings[key] = value;
			Save();
		}

		public static void DeleteKey(string key)
		{
			Remove(Current, key);
			Save();
		}

		public static void DeleteAll()
		{
			Store store = Current;
			store.ints.Clear();
			store.strings.Clear();
			Save();
		}

		// Unity writes on quit as well; here every change is written at once so nothing is lost.
		public static void Save()
		{
			Store store = Current;
			File.WriteAllText(s_path, JsonConvert.SerializeObject(store, Formatting.Indented));
		}
	}
}
