/*
 * Plays stages through commands to check enemy group spawning, the stage-clear result and its star
 * rating. Kill and Waves build command strings that other test classes reuse. Saved reads the
 * persisted player model from the encrypted save. Waits after kills give the next group or the
 * boss time to spawn.
 */
using MadLevelManager;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class StageTests : GameTest
{
	public static string Kill(string enemy)
	{
		// Targets the spawned clone by name with enough damage to kill the enemies used here.
		return "send \"" + enemy + "(Clone)\" OnApplyDamageToHitPoints 999.5";
	}

	// Kills every wave of a stage up to the boss; its drops land before the boss dies.
	public static readonly string[] Waves = { "wait 1", Kill("enemy 1"), Kill("enemy 2"), "wait 3", Kill("enemy 3"), Kill("enemy 4"), "wait 3" };

	public static PlayerModel Saved()
	{
		return JsonConvert.DeserializeObject<PlayerModel>(CommonUtils.Decrypt(ES2.Load<string>("_889arsvent32trl.dat?tag=" + SevenConstants.playerSaveKey)));
	}

	static bool Active(string name)
	{
		GameObject go = Find(name);
		return go != null && go.activeInHierarchy;
	}

	[Fact]
	public void GroupsSpawnInOrderWithTheirStatsAndEachDeathCountsDownItsGroup()
	{
		Load("Level 2");
		Run("wait 1");
		EnemyAI first = Find("enemy 1(Clone)").GetComponent<EnemyAI>();
		// Stats of Level 2's first enemy, whose drop is weapon orbs.
		Assert.Equal(45f, first.hitpoints);
		Assert.Equal((6, DropTreasureManager.ItemType.WeaponOrb, 5), (first.base_damage, first.treasureDropType, first.quantity));
		Assert.False(Active("enemy 3(Clone)"));
		// Hits past the four pooled slash effects still count, and the last one kills.
		Run("set pool GenericObjectPooling.willGrow false");
		for (int i = 0; i < 4; i++)
			Run("send \"enemy 1(Clone)\" OnApplyDamageToHitPoints 1.5");
		Run(Kill("enemy 1"), "wait 1");
		// Enemy 3 waits for the whole first group, so killing enemy 1 alone is not enough.
		Assert.False(Active("enemy 3(Clone)"));
		Run(Kill("enemy 2"), "wait 0.1");
		Assert.True(Active("enemy 3(Clone)") && Active("enemy 4(Clone)"));
		// The second group is numbered 1, so group numbers start at 0.
		Assert.Equal(1, Find("enemy 4(Clone)").GetComponent<EnemySpawnData>().spawnGroup);
		Assert.False(Active("boss(Clone)"));
		Run(Kill("enemy 3"), Kill("enemy 4"), "wait 0.1");
		Assert.Equal(1.5f, Find("boss(Clone)").transform.localScale.x);
		Assert.Equal(180f, Find("boss(Clone)").GetComponent<EnemyBossAI>().hitpoints);
		// Deaths reported while the level counts as a tutorial spawn nothing and end nothing.
		GameManager.instance.isTutorialLevel = true;
		Run(Kill("boss"), "wait 3");
		Assert.False(Active("stage clear"));
	}

	[Fact]
	public void ClearingTheLastGroupRatesBanksAndReportsTheStage()
	{
		Load("Level 1");
		Run(Waves);
		Run(Kill("boss"), "wait 6");
		Assert.True(Active("stage clear") && Active("star 3"));
		Assert.Equal(3, LevelStarUtil.CountAcquiredStarsPerLevel("Level 1"));
		Assert.True(MadLevelProfile.IsCompleted("Level 1"));
		Assert.True(MadLevelProfile.GetProfileBoolean("Act 2"));
		// Each orb drop goes to its own total; the weapon drop (3) to all three and its weapon to the list.
		Assert.Equal("x8", Find("health orbs").GetComponent<UILabel>().text);
		PlayerModel saved = Saved();
		// The banked totals are read from the save, not from the scene.
		Assert.Equal(new[] { 108, 8, 8 }, new[] { saved.attackOrb, saved.defenseOrb, saved.healthOrb });
		Assert.Equal(new[] { 0, 1 }, saved.collected_weapons);
		// Results also go out as printed social lines, and the defense-orb achievement advances by
		// the 8 collected.
		Assert.Contains("[social] score 4995 submitted to YOUR_LEADERBOARD_ID_TOTAL_DAMAGE", Printed);
		Assert.Contains("[social] achievement unlocked YOUR_ACHIEVEMENT_ID_CLEAR_STAGE_1", Printed);
		Assert.Contains("[social] achievement YOUR_ACHIEVEMENT_ID_COLLECT_2000_DEFENSE_RUNES +8", Printed);
	}

	[Fact]
	public void StarsNeedSixtyPercentHealthAndTheTimeLimitAndAReplayKeepsTheBest()
	{
		int[] stars = new int[3];
		(int hp, int time)[] runs = { (60, 121), (59, 121), (59, 120) };
		for (int i = 0; i < runs.Length; i++)
		{
			Load("Level 1");
			Run(Waves);
			Run("set \"hero(Clone)\" WarriorScript.hitpoints " + runs[i].hp, "set \"game manager\" GameManager.gameDuration " + runs[i].time, Kill("boss"), "wait 6");
			stars[i] = (Active("star 1") ? 1 : 0) + (Active("star 2") ? 1 : 0) + (Active("star 3") ? 1 : 0);
			// The saved count stays at 2 on every run because a replay keeps the best result.
			Assert.Equal(2, LevelStarUtil.CountAcquiredStarsPerLevel("Level 1"));
		}
		Assert.Equal(new[] { 2, 1, 2 }, stars);
	}
}
