using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// A stage level ("Level 1", "Level 2"): the shared battle parts (SceneParts.BuildBattle) plus
	/// the waves — spawn placeholders carrying MonsterSpawnData in consecutive groups, the last group
	/// holding the boss — a BaseEnemyScript enemy standing in the scene, warp points between the two
	/// planets, ground spikes, the energy/ads/social managers and the level's clear conditions.
	/// </summary>
	public static class StageScene
	{
		// Skill ids of SkillManager's enemy skills.
		const int SkillMelee = 101;
		const int SkillRanged = 102;
		const int SkillVanish = 103;

		public static void Build(string levelName)
		{
			GameManager gm = SceneParts.BuildBattle(false, out GenericObjectPooling pool,
				out GameObject dropPrefab, out GameObject projectile, out GameObject skillFx);

			int stage = levelName == "Level 2" ? 2 : 1;
			gm.stageId = stage;
			// Stars: one for clearing, one for ending with at least 60 % health, one for clearing
			// within two minutes (three for the longer second stage).
			gm.gameHealthWinCondition = 0.6f;
			gm.gameTimeWinCondition = stage == 1 ? 120 : 180;
			gm.actToUnlock = "Act " + (stage + 1);
			gm.HasLevelCompletionAchievement = true;
			gm.AchievementId = "YOUR_ACHIEVEMENT_ID_CLEAR_STAGE_" + stage;

			BuildManagers(gm);
			BuildWaves(gm, pool, stage, dropPrefab, projectile, skillFx);
			BuildBaseEnemy(skillFx, projectile);
			BuildWarps();
			BuildSpikes();
		}

		/// <summary>Energy (with its dialogs), ads and social stand-ins, star counting.</summary>
		static void BuildManagers(GameManager gm)
		{
			AdAndRewardsManager ads = SceneParts.Obj("ads manager").AddComponent<AdAndRewardsManager>();
			gm.adsManager = ads;
			SceneParts.Obj("social manager").AddComponent<SocialManager>();
			SceneParts.Obj("level star util").AddComponent<LevelStarUtil>();

			GameObject uiRoot = GameObject.Find("UI Root");
			GameObject energy = SceneParts.Obj("energy manager", uiRoot);
			InGameEnergyManager em = energy.AddComponent<InGameEnergyManager>();
			em.rewardsManager = ads;
			em.DialogOverlay = SceneParts.Sprite("energy dialog overlay", energy, "overlay", false).gameObject;
			GameObject depleted = SceneParts.Obj("energy depleted dialog", energy, false);
			SceneParts.Label("energy depleted text", depleted, "Not enough energy");
			SceneParts.ButtonWidget("btnRefillByRunes", depleted, "Refill (1 rune)");
			SceneParts.ButtonWidget("btnRefillByVideo", depleted, "Watch a video");
			em.EnergyDepletedDialog = depleted;
			GameObject restored = SceneParts.Obj("energy restored dialog", energy, false);
			SceneParts.Label("energy restored text", restored, "Energy restored");
			em.EnergyRestoredDialog = restored;
		}

		/// <summary>
		/// The enemy prefabs (one per placeholder, so every spawned enemy has its own name, e.g.
		/// "enemy 1(Clone)", and all are pooled) and the placeholders: group 0 two plain enemies,
		/// group 1 a shielded one with a melee skill and one with a melee and a ranged skill, group 2
		/// the boss.
		/// </summary>
		static void BuildWaves(GameManager gm, GenericObjectPooling pool, int stage, GameObject dropPrefab,
			GameObject projectile, GameObject skillFx)
		{
			// Drops: each treasure kind from a group before the last (the last group's drop lands after
			// the clear has banked the treasure).
			var slots = new List<(GameObject prefab, int group, float angle, float hp, float dmg, DropTreasureManager.ItemType drop, int qty)>();
			slots.Add((EnemyPrefab("enemy 1", pool, dropPrefab, projectile, skillFx, null, false, -1),
				0, 35f, 30f, 6f, DropTreasureManager.ItemType.WeaponOrb, 5));
			slots.Add((EnemyPrefab("enemy 2", pool, dropPrefab, projectile, skillFx, null, false, -1),
				0, -35f, 30f, 6f, DropTreasureManager.ItemType.DefenseOrb, 5));
			slots.Add((EnemyPrefab("enemy 3", pool, dropPrefab, projectile, skillFx, new[] { SkillMelee }, true, -1),
				1, 60f, 45f, 8f, DropTreasureManager.ItemType.HealthOrb, 5));
			slots.Add((EnemyPrefab("enemy 4", pool, dropPrefab, projectile, skillFx, new[] { SkillMelee, SkillRanged }, false, 1),
				1, -60f, 40f, 8f, DropTreasureManager.ItemType.Weapon, 3));
			int bossGroup = 2;
			slots.Add((BossPrefab(pool, dropPrefab, projectile, skillFx), bossGroup, 75f, 120f, 12f,
				DropTreasureManager.ItemType.WeaponOrb, 20));

			GameObject spawners = SceneParts.Obj("spawn points");
			gm.monsters = new GameObject[slots.Count];
			for (int i = 0; i < slots.Count; i++)
			{
				var s = slots[i];
				GameObject placeholder = SceneParts.Obj("spawn " + (i + 1), spawners);
				SceneParts.Place(placeholder, SceneParts.PlanetCentre, s.angle);
				MonsterSpawnData data = placeholder.AddComponent<MonsterSpawnData>();
				data.prefab = s.prefab;
				// The second stage's monsters are half as tough again.
				data.hitPoints = s.hp * (1f + 0.5f * (stage - 1));
				data.damage = s.dmg;
				data.dropType = s.drop;
				data.dropQuantity = s.qty;
				data.monsterScale = s.group == bossGroup ? 1.5f : 1f;
				data.isNorthHemi = true;
				data.mGravityId = 0;
				data.spawnGroup = s.group;
				data.persistent = false;
				gm.monsters[i] = placeholder;
				pool.pooledPrefabs.Add(s.prefab);
				pool.pooledAmounts.Add(1);
			}
			gm.spawnGroupCount = new int[bossGroup + 1];
		}

		/// <summary>An EnemyAI prefab; weaponId is the weapon its Weapon drop carries.</summary>
		static GameObject EnemyPrefab(string name, GenericObjectPooling pool, GameObject dropPrefab, GameObject projectile,
			GameObject skillFx, int[] skills, bool shield, int weaponId)
		{
			GameObject prefab = SceneParts.Prefab(name);
			EnemyAI ai = SceneParts.SetupEnemyAI(prefab, name, pool, dropPrefab, projectile, skillFx, skills, shield);
			ai.weaponId = weaponId;
			return prefab;
		}

		/// <summary>
		/// The boss prefab: EnemyBossAI with its character (turned and hidden while teleporting) and
		/// model, hit box, HUD texts, combat health states (teleport below 70 % and 35 %), two
		/// skills (a melee strike and the teleporting skill 2 with its projectile), EnemySkillManager,
		/// the six FSMs and the teleport points (scene objects, at least two).
		/// </summary>
		static GameObject BossPrefab(GenericObjectPooling pool, GameObject dropPrefab, GameObject projectile, GameObject skillFx)
		{
			// Point 1 lies to the left (used when the boss faces left), point 2 to the right.
			GameObject points = SceneParts.Obj("boss teleport points");
			float[] angles = { -50f, 50f, 80f };
			for (int i = 0; i < angles.Length; i++)
			{
				GameObject p = SceneParts.Obj("teleport point " + (i + 1), points);
				SceneParts.Place(p, SceneParts.PlanetCentre, angles[i]);
			}

			GameObject boss = SceneParts.Prefab("boss");
			boss.tag = "enemies";
			SceneParts.Body(boss).drag = 4f;
			boss.AddComponent<CapsuleCollider>();
			EnemySpawnData spawnData = boss.AddComponent<EnemySpawnData>();
			spawnData.isUpperHemishpere = true;
			GameObject character = SceneParts.Obj("boss character", boss);
			GameObject model = SceneParts.Obj("boss model", character);
			SceneParts.Anim(model, ("Idle", 1f), ("Walk", 0.8f), ("Attack", 1.2f), ("Death", 1.5f),
				("Skill1", 1.2f), ("Skill2", 1f));
			GameObject hitBox = SceneParts.EnemyHitBox("boss hitbox", boss);
			GameObject htTarget = SceneParts.Point("boss hud target", boss, new Vector3(0f, 2.5f, 0f));
			GameObject rangedPoint = SceneParts.Point("boss ranged point", boss, new Vector3(1f, 0.8f, 0f));

			GameObject teleportFx = SceneParts.EffectPrefab("teleport fx");

			EnemySkillManager skillManager = boss.AddComponent<EnemySkillManager>();
			EnemyBossAI ai = boss.AddComponent<EnemyBossAI>();
			ai.spawnData = spawnData;
			ai.go_Character = character;
			ai.go_Animation = model;
			ai.go_HitBox = hitBox;
			ai.htTarget = htTarget.transform;
			ai.idleAnimName = "Idle";
			ai.walkAnimName = "Walk";
			ai.attackAnimName = "Attack";
			ai.deathAnimName = "Death";
			ai.hudTextPrefab = SceneParts.HudTextPrefab("boss hudtext");
			ai.hudTextDamagePrefab = SceneParts.HudTextPrefab("boss damage");
			ai.DropItem_Prefab = dropPrefab;
			ai.treasureDropChance = 100;
			ai.monster_id = 102;
			ai.expToGive = 20;
			ai.canBeKnockedBack = false;
			ai.baseDex = 24;
			ai.baseHit = 18;
			ai.CombatHealthStates = new float[] { 70f, 35f };
			ai.CombatStateDone = new bool[] { false, false };
			ai.teleportPointsParentGO = points;
			ai.teleportParticlePrefab = teleportFx;
			ai.rangedTarget = rangedPoint;
			ai.rangedParticlePrefab = projectile;
			ai.slashFX_prefab = SceneParts.Pooled(pool, "slash fx");
			ai.hasSkill = true;
			ai.skillFXPrefab = skillFx;
			ai.skill_id = new[] { SkillMelee, SkillVanish };
			ai.skillTypeMelee = new[] { true, false };
			ai.skill_damage = new[] { 15, 20 };
			ai.skillDamageInterval = new[] { 0.5f, 0.5f };
			ai.skillAnimName = new[] { "Skill1", "Skill2" };
			ai.skill_effect_id = new[] { 0, 1 };
			ai.skill_proc_chance = new[] { 30, 20 };
			ai.isSkillInCooldown = new[] { false, false };
			ai.skillParticlePrefab = new[] { projectile, projectile };
			ai.item_drop_armor = SceneParts.Prefab("boss drop armor");
			ai.item_drop_boots = SceneParts.Prefab("boss drop boots");
			ai.item_drop_cloak = SceneParts.Prefab("boss drop cloak");
			ai.item_drop_weapon = SceneParts.Prefab("boss drop weapon");
			skillManager.skillFX = SceneParts.Obj("boss skill aura", boss, false);
			SceneParts.AddEnemyFsms(boss);
			return boss;
		}

		/// <summary>
		/// "base enemy": a BaseEnemyScript enemy standing on the far side of the planet (it reports
		/// to no spawn group, so it is not part of the waves). Its "base enemy target box" child is
		/// the hit box the hero's hit box finds and forwards hero contacts to it.
		/// </summary>
		static void BuildBaseEnemy(GameObject skillFx, GameObject projectile)
		{
			GameObject go = SceneParts.Obj("base enemy");
			SceneParts.Place(go, SceneParts.PlanetCentre, 150f);
			go.tag = "enemies";
			SceneParts.Body(go).drag = 4f;
			go.AddComponent<CapsuleCollider>();
			GameObject model = SceneParts.Obj("base enemy model", go);
			SceneParts.Anim(model, ("Idle", 1f), ("Walk", 0.8f), ("Attack", 1.4f), ("Death", 1f), ("Skill", 1.2f));
			GameObject box = SceneParts.EnemyHitBox("base enemy target box", go);
			GameObject ht = SceneParts.Point("base enemy hud target", go, new Vector3(0f, 1.5f, 0f));
			GameObject ranged = SceneParts.Point("base enemy ranged point", go, Vector3.zero);

			BaseEnemyScript be = go.AddComponent<BaseEnemyScript>();
			be.mainChar = model;
			be.htTarget = ht.transform;
			be.hudTextPrefab = SceneParts.HudTextPrefab("base enemy hudtext");
			be.idleAnimName = "Idle";
			be.walkAnimName = "Walk";
			be.attackAnimName = "Attack";
			be.deathAnimName = "Death";
			be.hitpoints = 60f;
			be.base_damage = 5;
			be.monster_id = 100;
			be.mGravityID = 0;
			be.isUpperHemishpere = false;
			be.isMelee = true;
			be.bolLoopAttackAnim = true;
			be.attackSeq1Len = 0.6f;
			be.rangedTarget = ranged;
			be.rangedParticlePrefab = projectile;
			be.hasSkill = true;
			be.skillFXPrefab = skillFx;
			be.skillParticlePrefab = new[] { projectile };
			be.skill_id = new[] { SkillMelee };
			be.skillTypeMelee = new[] { true };
			be.skill_damage = new[] { 8 };
			be.skillDamageInterval = new[] { 0.4f };
			be.skillAnimName = new[] { "Skill" };
			be.skill_effect_id = new[] { 0 };
			be.skill_proc_chance = new[] { 30 };
			be.isSkillInCooldown = new[] { false };
			be.targets = new List<GameObject>();
			BaseEnemyTargetBox tb = box.AddComponent<BaseEnemyTargetBox>();
			tb.script = be;
		}

		/// <summary>"warp 1" on the first planet leads to area 1 (the second planet), "warp 2" on the
		/// second planet back to area 0.</summary>
		static void BuildWarps()
		{
			GameObject w1 = SceneParts.Obj("warp 1");
			SceneParts.Place(w1, SceneParts.PlanetCentre, -90f, 0.5f);
			SceneParts.Sphere(w1, true);
			w1.AddComponent<WarpPointManager>().area_id = 1;
			GameObject w2 = SceneParts.Obj("warp 2");
			SceneParts.Place(w2, SceneParts.Planet2Centre, 90f, 0.5f);
			SceneParts.Sphere(w2, true);
			w2.AddComponent<WarpPointManager>().area_id = 0;
		}

		static void BuildSpikes()
		{
			GameObject spikes = SceneParts.Obj("spikes");
			SceneParts.Place(spikes, SceneParts.PlanetCentre, -60f, 0.2f);
			SceneParts.Box(spikes, true);
			spikes.AddComponent<GroundSpike>();
		}
	}
}
