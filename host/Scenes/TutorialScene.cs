using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// "Level Tutorial": the shared battle parts with a GameManager marked as a tutorial level (no
	/// waves), the TutorialManager with its dialogue steps, the movement control on the hero, the
	/// jump obstacle between the jump start and end triggers, the attack trigger, the first tutorial
	/// monster and the shielded one (both appear when their step opens), and the closing overlay.
	/// </summary>
	public static class TutorialScene
	{
		public static void Build()
		{
			GameManager gm = SceneParts.BuildBattle(true, out GenericObjectPooling pool,
				out GameObject dropPrefab, out GameObject projectile, out GameObject skillFx);
			gm.stageId = 0;
			gm.monsters = new GameObject[0];
			gm.spawnGroupCount = new int[0];

			GameObject canvas = GameObject.Find("Canvas");
			DialogueManager dialogue = Object.FindObjectOfType<DialogueManager>();

			GameObject go = SceneParts.Obj("tutorial manager");
			TutorialManager tm = go.AddComponent<TutorialManager>();
			tm.dialogManager = dialogue;
			// Play slows nearly to a stop while a step's dialogue shows (the screen's tweens still
			// finish); closing the dialogue sets the time scale back to 1.
			tm.pauseTimeScale = 0.1f;
			tm.tutorialStepViews = new GameObject[0];
			tm.objectiveMovementTargetPrefab = SceneParts.Prefab("objective marker");

			// Jump phase: the obstacle appears after moving left and right; the start trigger lies
			// before it, the end trigger behind it.
			GameObject phase = SceneParts.Obj("jump phase");
			TutorialJumpPhaseController jump = phase.AddComponent<TutorialJumpPhaseController>();
			jump.tutorialManager = tm;
			GameObject obstacle = SceneParts.Obj("jump obstacle", null, false);
			SceneParts.Place(obstacle, SceneParts.PlanetCentre, 30f, 0.5f);
			obstacle.tag = "game_ground";
			SceneParts.Box(obstacle, false);
			tm.JumpPhaseObstacle = obstacle;
			JumpTrigger("jump start trigger", phase, jump, true, 20f);
			JumpTrigger("jump end trigger", phase, jump, false, 40f);

			// Attack phase: the trigger opens the attack step; the first monster waits behind it.
			GameObject attack = SceneParts.Obj("attack trigger", null, false);
			SceneParts.Place(attack, SceneParts.PlanetCentre, 50f, 0.5f);
			SceneParts.Box(attack, true);
			attack.AddComponent<TutorialAttackControl>().tutorialManager = tm;
			tm.AttackPhaseTrigger = attack;
			tm.AttackPhaseBlobTarget = Monster("tutorial monster", tm, false, 60f, pool, dropPrefab, projectile, skillFx);
			tm.ShieldAttackPhaseBlobTarget = Monster("shield monster", tm, true, 70f, pool, dropPrefab, projectile, skillFx);

			tm.transitionOverlay = SceneParts.ImageWidget("tutorial overlay", canvas, new Color(1f, 1f, 1f, 0f), false);
		}

		static void JumpTrigger(string name, GameObject parent, TutorialJumpPhaseController jump, bool start, float angle)
		{
			GameObject go = SceneParts.Obj(name, parent);
			SceneParts.Place(go, SceneParts.PlanetCentre, angle, 0.5f);
			SceneParts.Box(go, true);
			TutorialJumpTrigger t = go.AddComponent<TutorialJumpTrigger>();
			t.jumpPhaseParent = jump;
			t.isStartTrigger = start;
		}

		/// <summary>A tutorial monster standing in the scene (inactive until its step): an EnemyAI
		/// with its own spawn data and the TutorialMonsterKillEvent; the shielded one has its shield
		/// up until a dive breaks it.</summary>
		static GameObject Monster(string name, TutorialManager tm, bool shielded, float angle, GenericObjectPooling pool,
			GameObject dropPrefab, GameObject projectile, GameObject skillFx)
		{
			GameObject go = SceneParts.Obj(name, null, false);
			SceneParts.Place(go, SceneParts.PlanetCentre, angle);
			EnemyAI ai = SceneParts.SetupEnemyAI(go, name, pool, dropPrefab, projectile, skillFx, null, shielded);
			ai.hitpoints = ai.totalHitpoints = shielded ? 20f : 12f;
			ai.base_damage = 2;
			ai.treasureDropChance = 0;
			ai.quantity = 0;
			TutorialMonsterKillEvent kill = go.AddComponent<TutorialMonsterKillEvent>();
			kill.tutorialManager = tm;
			kill.isShieldPhaseMonster = shielded;
			return go;
		}
	}
}
