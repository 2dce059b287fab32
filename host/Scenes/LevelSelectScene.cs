using System.Collections.Generic;
using MadLevelManager;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// Level select: one row per level of the level list with its name, completed flag and stars
	/// (LevelStarUtil), and the star total. The rows only show; a level is played with the host
	/// command `load Level 1` (the map's level icons are a package's own screen, not game code).
	/// </summary>
	public static class LevelSelectScene
	{
		public static void Build()
		{
			SceneRegistry.AddSoundManager();

			GameObject ui = new GameObject("Level Select UI");
			SceneRegistry.Label(ui, "labelTitle", "Level Select");

			List<string> levels = SceneRegistry.Levels();
			int acquired = 0;
			for (int i = 0; i < levels.Count; i++)
			{
				string level = levels[i];
				int stars = LevelStarUtil.CountAcquiredStarsPerLevel(level);
				bool completed = MadLevelProfile.IsCompleted(level);
				acquired += stars;

				GameObject row = SceneRegistry.Child(ui, "level " + level);
				SceneRegistry.Label(row, "labelName", level);
				SceneRegistry.Label(row, "labelCompleted", completed ? "completed" : "not completed");
				SceneRegistry.Label(row, "labelStars", stars + "/3 stars");
			}

			int available = LevelStarUtil.CountAvailableStars(MadLevel.defaultGroupName);
			SceneRegistry.Label(ui, "labelTotalStars", "Stars: " + acquired + "/" + available);
			SceneRegistry.Label(ui, "labelHelp", "play a level with: load LEVEL NAME");
		}
	}
}
