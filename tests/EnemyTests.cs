using System.Linq;
using UnityEngine;
using Xunit;

// Job 8: enemy behaviour in a stage. The FSMs' actions (aggro, range, attack) are the host's set/send.
public class EnemyTests : GameTest
{
	// The live object of that name (the pool also holds inactive copies).
	static GameObject Live(string name) { return Engine.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? Find(name); }

	static T Of<T>(string name) where T : Component { return Live(name).GetComponent<T>(); }

	static string Clip(string model) { return Of<Animation>(model).CurrentClip; }

	static int Shown(string hud) { return Of<HUDText>(hud).Shown.Count; }

	static int Active(string name) { return Engine.AllGameObjects().Count(g => g.name == name && g.activeSelf); }

	void Stage()
	{
		Load("Level 1");
		Run("wait 1");
	}

	EnemyBossAI Boss()
	{
		ClearWave("enemy 1", "enemy 2");
		ClearWave("enemy 3", "enemy 4");
		return Of<EnemyBossAI>("boss(Clone)");
	}

	// The hero's hit box strikes the wave's enemies (left with 1 hit point) until the next wave is up.
	void ClearWave(params string[] enemies)
	{
		foreach (string e in enemies)
			Run("set \"" + e + "(Clone)\" EnemyAI.hitpoints 1", "set \"" + e + "(Clone)\" EnemyAI.isHit true",
				"contact heroHitBox \"" + e + " hitbox\"");
		Run("wait 3");
	}

	[Fact]
	public void EnemyAIThinksThenChasesTurningToTheHeroAndItsAttackHitsThroughTheFsm()
	{
		Stage();
		Transform e1 = Live("enemy 1(Clone)").transform, e2 = Live("enemy 2(Clone)").transform;
		Assert.Equal(2, Engine.AllGameObjects().Count(g => g.name == "enemyIndicatorNormal(Clone)"
			&& !g.GetComponent<UI2DSprite>().enabled && (g.GetComponent<UIFollowTarget>().target == e1 || g.GetComponent<UIFollowTarget>().target == e2)));
		string cycle = "";
		for (int i = 0; i < 300; i++)
		{
			Engine.Step();
			string clip = Clip("enemy 1 model");
			if (!cycle.EndsWith(clip + ","))
				cycle += clip + ",";
		}
		Assert.Contains("Attack,Walk,Idle,Attack,", cycle);

		float d1 = e1.position.x, d2 = -e2.position.x;
		Run("set \"enemy 1(Clone)\" EnemyAI.playerTarget \"hero(Clone)\"", "set \"enemy 1(Clone)\" EnemyAI.moveToTarget true",
			"set \"enemy 2(Clone)\" EnemyAI.playerTarget \"hero(Clone)\"", "set \"enemy 2(Clone)\" EnemyAI.moveToTarget true", "wait 2", "show");
		Assert.Contains("[fsm] enemy 2(Clone)/Animation Control: Play Run Anim", Printed);
		Assert.InRange(e1.position.x, 0f, d1 - 1f);
		Assert.InRange(-e2.position.x, 0f, d2 - 1f);
		Assert.Matches(@"enemy 1\(Clone\): .* facing left", Printed);
		Assert.Matches(@"enemy 2\(Clone\): .* facing right", Printed);

		// In range the FSM stops the chase and calls the attack; each strike lands on the hero or is dodged.
		Run("set \"enemy 1(Clone)\" EnemyAI.canAttack true", "wait 1");
		float x = e1.position.x;
		Run("wait 1");
		Assert.InRange(e1.position.x, x - 0.05f, x + 0.05f);
		for (int i = 0; i < 3; i++)
			Run("send \"enemy 1(Clone)\" applyDamageToTargets");
		Assert.Equal(3, Shown("hero hudtext(Clone)"));
	}

	[Fact]
	public void ASkillProcsByItsChanceInSlotOrderAndWaitsForItsCooldown()
	{
		Stage();
		ClearWave("enemy 1", "enemy 2");
		EnemyAI ai = Of<EnemyAI>("enemy 4(Clone)");
		Run("set \"enemy 4(Clone)\" EnemyAI.playerTarget \"hero(Clone)\"");
		ai.skill_proc_chance = new[] { -1, 100 };
		int shots = Active("enemy projectile(Clone)");
		Run("send \"enemy 4(Clone)\" DoSkillTriggerCheck");
		// Slot 0 is off (-1); the ranged slot 1 procs, plays and fires at its interval (0.4 s).
		Assert.Equal(new[] { false, true }, ai.isSkillInCooldown);
		Assert.True(ai.isSkilling);
		Assert.Equal("Skill", Clip("enemy 4 model"));
		Run("wait 0.5");
		Assert.Equal(shots + 1, Active("enemy projectile(Clone)"));

		ai.skill_proc_chance = new[] { 100, 100 };
		Run("send \"enemy 4(Clone)\" DoSkillTriggerCheck");
		Assert.False(ai.isSkillInCooldown[0]);
		Run("wait 1");
		Assert.False(ai.isSkilling);
		int hits = Shown("hero hudtext(Clone)");
		Run("send \"enemy 4(Clone)\" DoSkillTriggerCheck", "wait 0.5");
		Assert.Equal(new[] { true, true }, ai.isSkillInCooldown);
		Assert.Equal(hits + 1, Shown("hero hudtext(Clone)"));
		Run("wait 1", "send \"enemy 4(Clone)\" DoSkillTriggerCheck");
		Assert.False(ai.isSkilling);
		// Cooldowns: 6 s (melee) and 8 s (ranged) from their casts.
		Run("wait 5.5");
		Assert.Equal(new[] { false, false }, ai.isSkillInCooldown);
		// Killed while a skill plays, it lands no more damage.
		ai.skill_proc_chance = new[] { 100, -1 };
		hits = Shown("hero hudtext(Clone)");
		Run("send \"enemy 4(Clone)\" DoSkillTriggerCheck");
		Assert.True(ai.isSkilling);
		Run(StageTests.Kill("enemy 4"), "wait 0.5");
		Assert.Equal(hits, Shown("hero hudtext(Clone)"));
	}

	[Fact]
	public void TheBossChasesShowsItsSkillEffectAndHasItsIndicator()
	{
		Stage();
		EnemyBossAI boss = Boss();
		Assert.Equal(boss.transform, Of<UIFollowTarget>("enemyIndicatorBoss(Clone)").target);
		float x = boss.transform.position.x;
		Run("set \"boss(Clone)\" EnemyBossAI.playerTarget \"hero(Clone)\"", "set \"boss(Clone)\" EnemyBossAI.moveToTarget true", "wait 1");
		Assert.InRange(boss.transform.position.x, 0f, x - 0.5f);
		boss.skill_proc_chance = new[] { 100, -1 };
		int hits = Shown("hero hudtext(Clone)");
		Run("send \"boss(Clone)\" DoSkillTriggerCheck", "wait 0.6");
		Assert.Contains("This is the end! Prepare to Vanish!", Printed);
		Assert.Equal(hits + 1, Shown("hero hudtext(Clone)"));
		Assert.False(boss.GetComponent<EnemySkillManager>().skillFX.activeSelf);
		Run("wait 0.5");
		Assert.True(boss.GetComponent<EnemySkillManager>().skillFX.activeSelf);
		// Killed while a skill plays, it lands no more damage.
		boss.isSkillInCooldown[0] = false;
		hits = Shown("hero hudtext(Clone)");
		Run("wait 0.2", "send \"boss(Clone)\" DoSkillTriggerCheck");
		Assert.True(boss.isSkilling);
		Run(StageTests.Kill("boss"), "wait 1.5");
		Assert.Equal(hits, Shown("hero hudtext(Clone)"));
	}

	static bool AtPoint(Component c, Vector3[] points, int first)
	{
		return points.Take(first).Any(p => (p - c.transform.position).magnitude < 0.1f);
	}

	[Fact]
	public void BelowAHealthStateTheBossTeleportsThenUsesSkillTwoAndReappearsAtAPoint()
	{
		Stage();
		EnemyBossAI boss = Boss();
		Vector3[] points = Enumerable.Range(1, 3).Select(i => Find("teleport point " + i).transform.position).ToArray();
		Run("set \"boss(Clone)\" EnemyBossAI.hitpoints 85", "set \"boss(Clone)\" EnemyBossAI.isHit true", "contact heroHitBox \"boss hitbox\"");
		for (int i = 0; i < 200 && !boss.isChangingState; i++)
			Engine.Step();
		// 70 % crossed: the first state only; the model hides and the hero's strikes do nothing meanwhile.
		Assert.Equal(new[] { true, false }, boss.CombatStateDone);
		Assert.Contains("You wont get away with this!", Printed);
		float hp = boss.hitpoints;
		Run("wait 0.7");
		Assert.False(boss.go_Animation.activeSelf);
		Assert.Equal(hp, boss.hitpoints);
		Run("part heroHitBox \"boss hitbox\"", "wait 0.2");
		Assert.True(AtPoint(boss, points, 3));
		int shots = Active("enemy projectile(Clone)");
		Run("wait 1.5");
		Assert.Contains("Catch me if you can!", Printed);
		Assert.Equal(shots + 1, Active("enemy projectile(Clone)"));
		// It reappears at the point on its facing side (then chases the hero who hit it).
		for (int i = 0; i < 60 && !Printed.Contains("Nyahahaha!"); i++)
			Engine.Step();
		Assert.True(boss.go_Animation.activeSelf);
		Assert.False(boss.isSkilling || boss.isChangingState);
		Assert.True(AtPoint(boss, points, 2));

		boss.transform.position = Vector3.zero;
		Run("send \"boss(Clone)\" CancelTeleportSequence");
		Assert.True(AtPoint(boss, points, 2));

		// Cancelled while the skill sequence runs, it neither hides nor teleports again.
		boss.skill_proc_chance = new[] { -1, 100 };
		Run("send \"boss(Clone)\" DoSkillTriggerCheck", "wait 0.5");
		Assert.True(boss.isSkilling);
		Run("send \"boss(Clone)\" CancelTeleportSequence", "wait 0.8");
		Assert.True(boss.go_Animation.activeSelf);
		int laughs = Printed.Split("Nyahahaha!").Length;
		Run("wait 1");
		Assert.Equal(laughs, Printed.Split("Nyahahaha!").Length);
	}

	[Fact]
	public void BaseEnemyDetectsChasesLoopsItsAttackOnItsTargetsUndetectsAndDies()
	{
		Stage();
		Transform be = Find("base enemy").transform;
		float x = be.position.x;
		Run("set \"base enemy\" BaseEnemyScript.target \"hero(Clone)\"", "set \"base enemy\" BaseEnemyScript.targets \"hero(Clone)\"",
			"send \"base enemy\" instantDetect true", "wait 1.5");
		// On the lower hemisphere it still heads for the hero's side.
		Assert.InRange(be.position.x, -1f, x - 1f);
		Assert.Equal("Walk", Clip("base enemy model"));
		// Detected again during the countdown of a leave, it keeps chasing.
		Run("send \"base enemy\" undetectTarget 0.5 \"hero(Clone)\"", "wait 0.3", "send \"base enemy\" instantDetect true", "wait 0.5");
		x = be.position.x;
		Run("wait 0.5");
		Assert.True(be.position.x < x - 0.3f);
		Assert.Equal("Walk", Clip("base enemy model"));
		Run("set \"base enemy\" BaseEnemyScript.targets \"hero(Clone)\"");
		// Its target box passes the hero's hit box on, so the hero's strikes count.
		Run("contact \"base enemy target box\" heroHitBox", "send \"base enemy\" playAttackAnim", "wait 3");
		Assert.True(Of<BaseEnemyScript>("base enemy").hitpoints < 60);
		Assert.True(Shown("hero hudtext(Clone)") >= 2);
		Run("send \"base enemy\" undetectTarget 0.5 \"hero(Clone)\"", "part \"base enemy target box\" heroHitBox");
		Assert.Empty(Of<BaseEnemyScript>("base enemy").targets);
		Run("wait 2");
		int hits = Shown("hero hudtext(Clone)");
		Run("wait 3");
		Assert.Equal(hits, Shown("hero hudtext(Clone)"));

		// Killed while a skill plays, it lands no more damage.
		BaseEnemyScript script = Of<BaseEnemyScript>("base enemy");
		script.skill_proc_chance = new[] { 100 };
		script.skillDamageInterval = new[] { 0.8f };
		Run("set \"base enemy\" BaseEnemyScript.targets \"hero(Clone)\"", "send \"base enemy\" instantDetect true", "send \"base enemy\" playAttackAnim");
		Assert.Equal("Skill", Clip("base enemy model"));
		Run("set \"base enemy\" BaseEnemyScript.hitpoints 1", "contact \"base enemy target box\" heroHitBox");
		for (int i = 0; i < 100 && Clip("base enemy model") != "Death"; i++)
			Engine.Step();
		Assert.Equal("Death", Clip("base enemy model"));
		hits = Shown("hero hudtext(Clone)");
		Run("wait 1.5");
		Assert.Equal(hits, Shown("hero hudtext(Clone)"));
		for (int i = 0; i < 100 && Find("base enemy") != null; i++)
			Engine.Step();
		Assert.Null(Find("base enemy"));
		Assert.NotNull(Find("death fx(Clone)"));
	}
}
