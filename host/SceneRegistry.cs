using System;
using MadLevelManager;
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
			else if (Array.IndexOf(MadLevel.GetAllLevelNames(MadLevel.Type.Level, MadLevel.defaultGroupName), name) >= 0)
				StageScene.Build(name);
			else
				Engine.Print("[scene] unknown " + name);
		}
	}
}
