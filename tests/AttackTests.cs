/*
 * The hero's attacks and the enemies' attacks are checked by loading "Level 1" and feeding text
 * commands to Run: wait advances time, set writes a field, send calls a method, and contact and
 * part start and end a touch between two named objects. The results are then read back from
 * components found by name, chiefly the list of texts each HUDText has shown. ClearFirstWave is
 * shared setup: tests that need later enemies call it right after Load, so enemy 3 and enemy 4 are
 * up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 6 and 7: the hero's attacks on enemies and the enemies' attacks on the hero, on "Level 1".
public class AttackTests : GameTest
{
	/// <summary>
	/// HUDText.Shown is read as the ordered list of texts popped over one target, so tests can
	/// index it, count it or check every entry.
	/// </summary>
	static HUDText Hud(string name) { return Find(name).GetComponent<HUDText>(); }
	/// <summary>
	/// The hero is looked up again on every access, so it is always the one spawned by the most
	/// recent Load.
	/// </summary>
	static WarriorScript Hero { get { return Find("hero(Clone)").GetComponent<WarriorScript>(); } }

	/// <summary>
	/// Enemies 1 and 2 are flagged as hit and touched by the hero's hit box, then 12 s pass; the
	/// presence of enemy 3 is the proof that the second wave spawned.
	/// </summary>
	void ClearFirstWave()
	{
		Run("wait 1", "set \"enemy 1(Clone)\" EnemyAI.isHit true", "set \"enemy 2(Clone)\" EnemyAI.isHit true",
			"contact heroHitBox \"enemy 1 hitbox\"", "contact heroHitBox \"enemy 2 hitbox\"", "wait 12");
		Assert.NotNull(Find("enemy 3(Clone)"));
	}

	[Fact]
	public void TheComboKillsTouchedEnemiesForExpQuestsAndTreasure()
	{
		Load("Level 1");
		List<int> quests = null;
		// The listener keeps the list of quest ids passed with the monster-death event; if the
		// event never fires, quests stays null and the later Assert.Equal fails.
		Messenger.AddListener<List<int>>(SevenConstants.eventQuestMonsterDeath, l => quests = l);
		Run("wait 1", "set \"enemy 1(Clone)\" EnemyAI.isHit true", "contact heroHitBox \"enemy 1 hitbox\"",
			"contact heroHitBox \"base enemy target box\"", "wait 25");
		Assert.Null(Find("enemy 1(Clone)"));
		Assert.Null(Find("base enemy"));
		Assert.Equal(6, Hero.exp);
		Assert.Equal(new[] { 1, 2 }, quests);
		Assert.Equal("x1", Find("treasure counter").GetComponent<UILabel>().text);
		// The total is only given a floor, since the number of strikes in 25 s and which of them
		// crit both vary.
		Assert.True(GameManager.instance.TotalDamageInLevel >= 30);
		// A third of 10 rounds up to 4, 5 % defence keeps 4, a crit makes it 6 (the base enemy shows misses
		// on the same HUD text).
		foreach (string name in new[] { "enemy 1 damage(Clone)", "base enemy hudtext(Clone)" })
		{
			// Every text must be one of the allowed forms, and at least one must be a crit.
			Assert.All(Hud(name).Shown, s => Assert.Contains(s, new[] { "+4", "6", "miss" }));
			Assert.Contains("6", Hud(name).Shown);
		}
	}

	[Fact]
	public void SkillsFireTheShockwaveOncePerCooldown()
	{
		Load("Level 1");
		UI2DSprite cd1 = Find("skill 1 cooldown").GetComponent<UI2DSprite>();
		// The second press comes 0.3 s after the first, inside the cooldown, so it must not fire a
		// second shockwave.
		Run("wait 1", "send \"hero(Clone)\" OnPlayerActionSkill1", "wait 0.3", "send \"hero(Clone)\" OnPlayerActionSkill1", "wait 0.6");
		// The fill starts near 0 at a cast and rises to 1 when the skill is ready again. Reading
		// 0.2–0.25 after 0.9 s implies a cooldown of about 3.6–4.5 s.
		Assert.InRange(cd1.fillAmount, 0.2f, 0.25f);
		Assert.Single(Engine.AllGameObjects(), g => g.name == "shockwave(Clone)" && g.activeSelf);
		Run("contact \"shockwave(Clone)\" \"enemy 2 hitbox\"");
		// The shockwave is deactivated by its first touch on an enemy.
		Assert.DoesNotContain(Engine.AllGameObjects(), g => g.name == "shockwave(Clone)" && g.activeSelf);
		Run("send \"hero(Clone)\" OnPlayerActionSkill2", "wait 1", "contact \"shockwave(Clone)\" \"enemy 2 hitbox\"");
		// A fill of 0.1–0.15 after 1 s implies a skill 2 cooldown of roughly 6.7–10 s.
		Assert.InRange(Find("skill 2 cooldown").GetComponent<UI2DSprite>().fillAmount, 0.1f, 0.15f);
		// Skill 1 deals 10 (a crit 15), skill 2 deals 20 less 5 % (a crit 28.5).
		List<string> shown = Hud("enemy 2 damage(Clone)").Shown;
		Assert.Contains(shown[0], new[] { "+10", "15" });
		Assert.Contains(shown[1], new[] { "+19", "28.5" });
		Run("wait 3");
		// This is 3.9 s after the cast; the fill is expected to sit at exactly 1 rather than go
		// past it.
		Assert.Equal(1f, cd1.fillAmount);
		Run("send \"hero(Clone)\" OnPlayerActionSkill1");
		// A fresh cast drops the fill back near 0.
		Assert.True(cd1.fillAmount < 0.1f);
	}

	[Fact]
	public void TheShieldTakesOneUntilADiveCrushesItAndThatHitIsWhole()
	{
		Load("Level 1");
		ClearFirstWave();
		EnemyAI shielded = Find("enemy 3(Clone)").GetComponent<EnemyAI>();
		Run("set \"enemy 3(Clone)\" EnemyAI.isHit true", "contact heroHitBox \"enemy 3 hitbox\"", "wait 2",
			"send \"hero(Clone)\" OnPlayerJumpPress", "wait 0.2", "send \"hero(Clone)\" OnPlayerDiveAttack", "wait 0.1",
			"contact \"hero(Clone)\" planet");
		List<string> shown = Hud("enemy 3 damage(Clone)").Shown;
		int crush = shown.IndexOf("GUARD CRUSH!");
		// An index above 0 means at least one shielded hit was shown before the crush.
		Assert.True(crush > 0);
		// While the shield is up, each hit shows only 1, or 1.5 on a crit.
		Assert.All(shown.Take(crush), s => Assert.Contains(s, new[] { "+1", "1.5" }));
		// The dive that crushes the guard lands in full: 10, or 15 on a crit.
		Assert.Contains(shown[crush + 1], new[] { "+10", "15" });
		Assert.False(shielded.isShieldUp || shielded.shieldModel.activeSelf);
	}

	[Fact]
	public void EnemyShotsAndBlowsWearTheHeroDownToGameOver()
	{
		Load("Level 1");
		ClearFirstWave();
		WarriorScript hero = Hero;
		HUDText hud = Hud("hero hudtext(Clone)");
		EnemyAI shooter = Find("enemy 4(Clone)").GetComponent<EnemyAI>();
		// A chance of -1 never procs slot 0 and a chance of 100 always procs slot 1, so the check
		// fires the ranged shot.
		shooter.skill_proc_chance[0] = -1;
		shooter.skill_proc_chance[1] = 100;
		Run("set \"enemy 4(Clone)\" EnemyAI.playerTarget \"hero(Clone)\"", "send \"enemy 4(Clone)\" DoSkillTriggerCheck", "wait 0.5",
			"contact \"enemy projectile(Clone)\" \"hero(Clone)\"");
		// The projectile is the first hit, so its outcome is the only text shown so far.
		Assert.Contains(Assert.Single(hud.Shown), new[] { "dodge", "lucky", "+10" });
		// Each blow is 20 against defence 2, which shows +18. The loop stops at 100 blows so the
		// test cannot spin forever.
		for (int i = 0; i < 100 && hero.hitpoints > 0; i++)
			Run("send \"enemy 4(Clone)\" applyDamageToTargets 20");
		int hits = hud.Shown.Count;
		Run("send \"enemy 4(Clone)\" applyDamageToTargets 20");
		// Once the hero is at 0 hit points or below, further blows show nothing.
		Assert.Equal(hits, hud.Shown.Count);
		Assert.All(hud.Shown.Skip(1), s => Assert.Contains(s, new[] { "dodge", "lucky", "+18" }));
		// Hit points are not clamped at 0. For example, if the projectile landed (+10), five +18
		// blows give 100 - 90 - 10 = 0; if it was dodged, six blows give 100 - 108 = -8.
		Assert.Equal(100 - 18 * hud.Shown.Skip(1).Count(s => s == "+18") - (hud.Shown[0] == "+10" ? 10 : 0), hero.hitpoints);
		Assert.Equal(0f, Find("hero hp bar").GetComponent<UI2DSprite>().fillAmount);
		Assert.True(Find("game over").activeSelf);
	}

	[Fact]
	public void DashAndGodModeSpareTheHeroSpikesHurtEveryTwoSecondsAndHealsCap()
	{
		Load("Level 1");
		WarriorScript hero = Hero;
		HUDText hud = Hud("hero hudtext(Clone)");
		string hit = "send \"enemy 1(Clone)\" applyDamageToTargets 20";
		// The enemy's ten blows arrive 0.1 s into the dash, and all of them must show dodge.
		Run("wait 1", "set \"enemy 1(Clone)\" EnemyAI.playerTarget \"hero(Clone)\"", "send \"hero(Clone)\" OnPlayerDashPress", "wait 0.1");
		for (int i = 0; i < 10; i++)
			Run(hit);
		Assert.Equal(Enumerable.Repeat("dodge", 10), hud.Shown);
		// GODMODE is on for just one blow, which must show Immune and leave hit points at 100.
		Run("wait 1", "set \"game manager\" GameManager.GODMODE true", hit, "set \"game manager\" GameManager.GODMODE false");
		Assert.Equal("Immune", hud.Shown.Last());
		Assert.Equal(100, hero.hitpoints);
		// Spike damage 1 against defence 2 still takes 1.
		Run("contact spikes \"hero(Clone)\"", "contact spikes heroHitBox", "wait 5", "part spikes heroHitBox", "wait 3");
		// Skip(11) passes over the ten dash dodges and the single Immune text.
		List<string> spikes = hud.Shown.Skip(11).ToList();
		Assert.Equal(3, spikes.Count);
		Assert.All(spikes, s => Assert.Contains(s, new[] { "dodge", "lucky", "+1" }));
		Assert.Contains("+1", spikes);
		Assert.Equal(100 - spikes.Count(s => s == "+1"), hero.hitpoints);
		int before = hero.hitpoints;
		Run("send \"hero(Clone)\" ApplyConsumableOrbHeal 25");
		// A heal of 25 is capped at 100, and the text shows the amount actually restored, not 25.
		Assert.Equal(100, hero.hitpoints);
		Assert.Equal("+ " + (100 - before), hud.Shown.Last());
		Assert.Equal(1f, Find("hero hp bar").GetComponent<UI2DSprite>().fillAmount);
	}
}
