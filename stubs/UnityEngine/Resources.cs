// Stand-in for the Unity engine: Resources, prefabs built from plain descriptions in src/Resources/.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Resources
	{
		static readonly Dictionary<string, GameObject> s_loaded = new Dictionary<string, GameObject>();

		// Resources/<path>.txt: the object's name on the first line, then one component class name a line.
		// The prefab is built once and kept; asking for a component type gives that component of it.
		public static Object Load(string path, Type systemTypeInstance)
		{
			GameObject prefab;
			if (!s_loaded.TryGetValue(path, out prefab) || prefab == null)
			{
				string text = Engine.ReadData("Resources/" + path + ".txt");
				if (text == null) return null;
				string[] lines = text.Replace("\r", "").Split('\n');
				prefab = Engine.CreatePrefab(lines[0].Trim());
				for (int i = 1; i < lines.Length; i++)
				{
					string typeName = lines[i].Trim();
					if (typeName.Length == 0) continue;
					Type type = Engine.FindComponentType(typeName);
					if (type == null) throw new InvalidOperationException("Resources/" + path + ".txt names an unknown component: " + typeName);
					prefab.AddComponent(type);
				}
				s_loaded[path] = prefab;
			}
			if (systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
			if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return prefab.GetComponent(systemTypeInstance);
			return null;
		}

		internal static void Clear()
		{
			s_loaded.Clear();
		}
	}
}
