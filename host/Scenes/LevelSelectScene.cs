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
			SceneParts.BuildSoundManager();

			GameObject ui = SceneParts.Obj("Level Select UI");
			SceneParts.Label("labelTitle", ui, "Level Select");

			string[] levels = MadLevel.GetAllLevelNames(MadLevel.Type.Level, MadLevel.defaultGroupName);
			int acquired = 0;
			for (int i = 0; i < levels.Length; i++)
			{
				string level = levels[i];
				int stars = LevelStarUtil.CountAcquiredStarsPerLevel(level);
				bool completed = MadLevelProfile.IsCompleted(level);
				acquired += stars;

				GameObject row = SceneParts.Obj("level " + level, ui);
				SceneParts.Label("labelName", row, level);
				SceneParts.Label("labelCompleted", row, completed ? "completed" : "not completed");
				SceneParts.Label("labelStars", row, stars + "/3 stars");
			}

			int available = LevelStarUtil.CountAvailableStars(MadLevel.defaultGroupName);
			SceneParts.Label("labelTotalStars", ui, "Stars: " + acquired + "/" + available);
		}
	}
}
