// Stand-in for the platform's social service: SocialManager, achievements and leaderboards kept locally.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Keeps every report in public lists (in call order) and prints it.
/// </summary>
public class SocialManager : MonoBehaviour
{
	public List<string> UnlockedAchievements = new List<string>();
	public List<KeyValuePair<string, float>> IncrementedAchievements = new List<KeyValuePair<string, float>>();
	public List<KeyValuePair<string, long>> SubmittedScores = new List<KeyValuePair<string, long>>();

	public void UnlockAchievement(string achievementId)
	{
		UnlockedAchievements.Add(achievementId);
		Engine.Print("[social] achievement unlocked " + achievementId);
	}

	public void IncrementAchievement(string achievementId, float steps)
	{
		IncrementedAchievements.Add(new KeyValuePair<string, float>(achievementId, steps));
		Engine.Print("[social] achievement " + achievementId + " +" + steps.ToString(CultureInfo.InvariantCulture));
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		SubmittedScores.Add(new KeyValuePair<string, long>(leaderboardId, score));
		Engine.Print("[social] score " + score + " submitted to " + leaderboardId);
	}
}
