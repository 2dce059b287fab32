using UnityEngine;

public class LevelStarUtil : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// count total number of stars available in the group. 
	public static int CountAvailableStars (string groupName)
	{
		// get all names of this group
		string[] allLevelNames = MadLevelManager.MadLevel.GetAllLevelNames(MadLevelManager.MadLevel.Type.Level, groupName);
		
		// count stars
		return allLevelNames.Length * 3;
	}
	
	/// <summary>
	/// Returns 0 to 3 from the star_1..star_3 flags written at stage end.
	/// </summary>
	public static int CountAcquiredStarsPerLevel (string levelName)
	{
		int totalAcquiredStars = 0;
		if(MadLevelManager.MadLevelProfile.GetLevelBoolean(levelName, "star_1"))
		{
			totalAcquiredStars++;
		}
		if (MadLevelManager.MadLevelProfile.GetLevelBoolean(levelName, "star_2")) {
			totalAcquiredStars++;
		}
		if (MadLevelManager.MadLevelProfile.GetLevelBoolean(levelName, "star_3")) {
			totalAcquiredStars++;
		}
		return totalAcquiredStars;
	}
}
