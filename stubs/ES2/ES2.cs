// Stand-in for Easy Save 2: ES2, tagged values saved in files under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// An identifier is "file?tag=T&amp;param=..."; only the file and the tag are used (encryption and
/// other parameters are ignored). Each file is one JSON object under Application.persistentDataPath
/// whose properties are the tags; a value saved without a tag goes under the empty tag "".
/// </summary>
public static class ES2
{
	public static void Save<T>(T param, string identifier)
	{
		string file;
		string tag;
		Parse(identifier, out file, out tag);
		JObject entries = ReadFile(file) ?? new JObject();
		entries[tag ?? ""] = param == null ? JValue.CreateNull() : JToken.FromObject(param);
		File.WriteAllText(FilePath(file), entries.ToString(Formatting.Indented));
	}

	/// <summary>
	/// Throws when the file or the tag does not exist, as Easy Save does; callers check Exists first.
	/// </summary>
	public static T Load<T>(string identifier)
	{
		return Entry(identifier).ToObject<T>();
	}

	public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier)
	{
		return Entry(identifier).ToObject<Dictionary<TKey, TValue>>();
	}

	public static T[] LoadArray<T>(string identifier)
	{
		return Entry(identifier).ToObject<T[]>();
	}

	/// <summary>
	/// With a tag: the file exists and holds that tag. Without a tag: the file exists.
	/// </summary>
	public static bool Exists(string identifier)
	{
		string file;
		string tag;
		Parse(identifier, out file, out tag);
		if (tag == null)
		{
			return File.Exists(FilePath(file));
		}
		JObject entries = ReadFile(file);
		return entries != null && entries.ContainsKey(tag);
	}

	/// <summary>
	/// Without a tag the whole file is deleted; with a tag only that entry is removed.
	/// </summary>
	public static void Delete(string identifier)
	{
		string file;
		string tag;
		Parse(identifier, out file, out tag);
		string path = FilePath(file);
		if (tag == null)
		{
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			return;
		}
		JObject entries = ReadFile(file);
		if (entries != null && entries.Remove(tag))
		{
			File.WriteAllText(path, entries.ToString(Formatting.Indented));
		}
	}

	private static JToken Entry(string identifier)
	{
		string file;
		string tag;
		Parse(identifier, out file, out tag);
		JObject entries = ReadFile(file);
		if (entries == null)
		{
			throw new FileNotFoundException("ES2: no file \"" + file + "\"", FilePath(file));
		}
		JToken value;
		if (!entries.TryGetValue(tag ?? "", out value))
		{
			throw new KeyNotFoundException("ES2: no tag \"" + tag + "\" in \"" + file + "\"");
		}
		return value;
	}

	private static void Parse(string identifier, out string file, out string tag)
	{
		tag = null;
		int query = identifier.IndexOf('?');
		if (query < 0)
		{
			file = identifier;
			return;
		}
		file = identifier.Substring(0, query);
		foreach (string pair in identifier.Substring(query + 1).Split('&'))
		{
			int equals = pair.IndexOf('=');
			if (equals > 0 && pair.Substring(0, equals) == "tag")
			{
				tag = Uri.UnescapeDataString(pair.Substring(equals + 1));
			}
		}
	}

	private static string FilePath(string file)
	{
		return Path.Combine(Application.persistentDataPath, file);
	}

	private static JObject ReadFile(string file)
	{
		string path = FilePath(file);
		if (!File.Exists(path))
		{
			return null;
		}
		return JObject.Parse(File.ReadAllText(path));
	}
}
