using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// Builds a scene by name, as Unity deserialises a scene file: Engine.SceneBuilder points here.
	/// </summary>
	public static class SceneRegistry
	{
		public const string Home = "Home";
		public const string Intro = "Intro";
		public const string LevelSelect = "Level Select";
		public const string Tutorial = "Level Tutorial";

		public static void Build(string name)
		{
			if (name == Home)
				HomeScene.Build();
			else if (name == Intro)
				IntroScene.Build();
			else if (name == SevenConstants.MAP_TOWN)
				TownScene.Build();
			else if (name == LevelSelect)
				LevelSelectScene.Build();
			else if (name == Tutorial)
				TutorialScene.Build();
			else if (StageLevels().Contains(name))
				StageScene.Build(name);
			else
				Engine.Print("[scene] unknown " + name);
		}

		/// <summary>
		/// Every level of the level list (src/Data/levels.txt), in order.
		/// </summary>
		public static List<string> Levels()
		{
			List<string> levels = new List<string>();
			string text = Engine.ReadData("Data/levels.txt");
			if (text == null)
				return levels;
			foreach (string line in text.Split('\n'))
			{
				string level = line.Trim();
				if (level.Length > 0 && !level.StartsWith("#"))
					levels.Add(level);
			}
			return levels;
		}

		/// <summary>
		/// The stage levels: every listed level except the tutorial.
		/// </summary>
		public static List<string> StageLevels()
		{
			List<string> levels = Levels();
			levels.Remove(Tutorial);
			return levels;
		}

		/// <summary>
		/// Every scene the host can build, for help texts.
		/// </summary>
		public static List<string> SceneNames()
		{
			List<string> names = new List<string> { Home, Intro, SevenConstants.MAP_TOWN, LevelSelect, Tutorial };
			names.AddRange(StageLevels());
			return names;
		}
	}
}
