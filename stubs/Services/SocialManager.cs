// Stand-in for the platform's social service: SocialManager, achievements and leaderboards reported to the console.
using System.Globalization;
using UnityEngine;

/// <summary>
/// Prints every report.
/// </summary>
public class SocialManager : MonoBehaviour
{
	public void UnlockAchievement(string achievementId)
	{
		Engine.Print("[social] achievement unlocked " + achievementId);
	}

	public void IncrementAchievement(string achievementId, float steps)
	{
		Engine.Print("[social] achievement " + achievementId + " +" + steps.ToString(CultureInfo.InvariantCulture));
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		Engine.Print("[social] score " + score + " submitted to " + leaderboardId);
	}
}
