using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
	/// <summary>
	/// Builder helpers every scene builder uses: plain objects and prefabs, NGUI and uGUI widgets,
	/// the HUD roots, the hero prefab with the PlayerManager that spawns it, the follow camera, the
	/// dialogue box, the scene transition, the sound manager and the battle parts (planets, pool,
	/// gestures, skill buttons) that a stage and the tutorial both hold. Art and sounds are blank
	/// placeholders.
	/// </summary>
	public static class SceneParts
	{
		/// <summary>Radius of the placeholder planets; bodies stand on the surface.</summary>
		public const float PlanetRadius = 10f;

		// ------------------------------------------------------------------ plain objects

		/// <summary>A scene object, parented when a parent is given, inactive when asked.</summary>
		public static GameObject Obj(string name, GameObject parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent.transform, false);
			if (!active)
				go.SetActive(false);
			return go;
		}

		/// <summary>A prefab root: not in the scene until instantiated.</summary>
		public static GameObject Prefab(string name)
		{
			return Engine.CreatePrefab(name);
		}

		/// <summary>A placeholder sound.</summary>
		public static AudioClip Clip(string name)
		{
			return new AudioClip(name);
		}

		/// <summary>Point on the surface of a planet (in the XY plane), angle in degrees from the top
		/// towards +x, lifted by height above the surface.</summary>
		public static Vector3 OnPlanet(Vector3 centre, float angle, float height = 0f)
		{
			double rad = angle * System.Math.PI / 180.0;
			float r = PlanetRadius + height;
			return centre + new Vector3((float)System.Math.Sin(rad) * r, (float)System.Math.Cos(rad) * r, 0f);
		}

		/// <summary>Rotation whose up points away from the planet centre at that angle.</summary>
		public static Quaternion UpOnPlanet(float angle)
		{
			return Quaternion.Euler(0f, 0f, -angle);
		}

		public static void Place(GameObject go, Vector3 centre, float angle, float height = 0f)
		{
			go.transform.position = OnPlanet(centre, angle, height);
			go.transform.rotation = UpOnPlanet(angle);
		}

		/// <summary>An animation component with the named clips declared (blank art, given lengths).</summary>
		public static Animation Anim(GameObject go, params (string clip, float length)[] clips)
		{
			Animation anim = go.AddComponent<Animation>();
			foreach (var c in clips)
				anim.AddClip(c.clip, c.length);
			return anim;
		}

		/// <summary>A child placed at a local position (a HUD text target, a ranged point...).</summary>
		public static GameObject Point(string name, GameObject parent, Vector3 localPosition)
		{
			GameObject go = Obj(name, parent);
			go.transform.localPosition = localPosition;
			return go;
		}

		/// <summary>An enemy's hit box: the "enemyHitBox" trigger the hero's hit box finds.</summary>
		public static GameObject EnemyHitBox(string name, GameObject enemy)
		{
			GameObject hitBox = Obj(name, enemy);
			hitBox.tag = "enemyHitBox";
			Box(hitBox, true);
			return hitBox;
		}

		public static BoxCollider Box(GameObject go, bool trigger)
		{
			BoxCollider col = go.AddComponent<BoxCollider>();
			col.isTrigger = trigger;
			return col;
		}

		public static SphereCollider Sphere(GameObject go, bool trigger)
		{
			SphereCollider col = go.AddComponent<SphereCollider>();
			col.isTrigger = trigger;
			return col;
		}

		public static Rigidbody Body(GameObject go)
		{
			Rigidbody rb = go.AddComponent<Rigidbody>();
			rb.useGravity = false;
			return rb;
		}

		// ------------------------------------------------------------------ NGUI widgets

		/// <summary>A widget object: a new object holding one component of type T.</summary>
		public static T Widget<T>(string name, GameObject parent, bool active) where T : Component
		{
			return Obj(name, parent, active).AddComponent<T>();
		}

		public static UILabel Label(string name, GameObject parent, string text, bool active = true)
		{
			UILabel label = Widget<UILabel>(name, parent, active);
			label.text = text;
			return label;
		}

		public static UISprite Sprite(string name, GameObject parent, string spriteName, bool active = true)
		{
			UISprite sprite = Widget<UISprite>(name, parent, active);
			sprite.spriteName = spriteName;
			return sprite;
		}

		public static UI2DSprite Fill(string name, GameObject parent, float fill, bool active = true)
		{
			UI2DSprite sprite = Widget<UI2DSprite>(name, parent, active);
			sprite.fillAmount = fill;
			return sprite;
		}

		/// <summary>An NGUI button (its click is a `send` of the handler the scene wires to it) with
		/// the click sound and its caption in the child "Label" (the name game code looks up).</summary>
		public static GameObject ButtonWidget(string name, GameObject parent, string caption, bool active = true,
			DSPlaySound.Type sound = DSPlaySound.Type.ButtonClick)
		{
			GameObject go = Obj(name, parent, active);
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButton>();
			DSPlaySound click = go.AddComponent<DSPlaySound>();
			click.trigger = DSPlaySound.Trigger.OnClick;
			click.type = sound;
			Label("Label", go, caption);
			return go;
		}

		/// <summary>A TweenAlpha from 0 to 1 over duration; enabled, it plays as soon as its object
		/// shows.</summary>
		public static TweenAlpha FadeIn(GameObject go, float duration, bool enabled)
		{
			TweenAlpha tween = go.AddComponent<TweenAlpha>();
			tween.from = 0f;
			tween.to = 1f;
			tween.duration = duration;
			tween.enabled = enabled;
			return tween;
		}

		// ------------------------------------------------------------------ uGUI widgets

		public static Image ImageWidget(string name, GameObject parent, Color color, bool active = true)
		{
			Image image = Widget<Image>(name, parent, active);
			image.color = color;
			return image;
		}

		public static Text TextWidget(string name, GameObject parent, string text, bool active = true)
		{
			Text t = Widget<Text>(name, parent, active);
			t.text = text;
			return t;
		}

		// ------------------------------------------------------------------ HUD

		/// <summary>The NGUI root with the HUD root (HudRootCon: HUD texts, indicators) and the
		/// treasure root (TreasureAnimCon: dropped treasure tokens). Returns the UI root.</summary>
		public static GameObject BuildUIRoot()
		{
			GameObject uiRoot = Obj("UI Root");
			GameObject hud = Obj("hud root", uiRoot);
			hud.AddComponent<HudRootCon>();
			GameObject treasure = Obj("treasure root", uiRoot);
			treasure.AddComponent<TreasureAnimCon>();
			return uiRoot;
		}

		/// <summary>A HUD text prefab (follows a target and shows floating texts), instantiated under
		/// the HUD root by NGUITools.AddChild.</summary>
		public static GameObject HudTextPrefab(string name)
		{
			GameObject prefab = Prefab(name);
			prefab.AddComponent<UIFollowTarget>();
			prefab.AddComponent<HUDText>();
			return prefab;
		}

		// ------------------------------------------------------------------ singletons

		/// <summary>Clean-up of the Messenger on every level load; kept across loads, so it is only
		/// created when no earlier scene left one.</summary>
		public static void EnsureMessengerHelper()
		{
			if (Object.FindObjectOfType<MessengerHelper>() != null)
				return;
			Obj("messenger helper").AddComponent<MessengerHelper>();
		}

		/// <summary>"SoundManager" with its click, error and power-up clips.</summary>
		public static SoundManager BuildSoundManager()
		{
			SoundManager sm = Obj("SoundManager").AddComponent<SoundManager>();
			sm.buttonClickClip = Clip("click");
			sm.buttonErrorClickClip = Clip("error");
			sm.powerUpClip = Clip("powerup");
			return sm;
		}

		/// <summary>
		/// "TransitionManager" with its loading cover: the black overlay, the loading group and the
		/// logo and wing images. The cover is up when the scene starts (the previous scene closed it)
		/// and TransitionManager opens it half a second in.
		/// </summary>
		public static TransitionManager BuildTransitionManager()
		{
			GameObject root = Obj("TransitionManager");
			TransitionManager tm = root.AddComponent<TransitionManager>();
			GameObject canvas = Obj("Transition Canvas", root);
			tm.ImageOverlay = ImageWidget("imgTransitionOverlay", canvas, Color.black);
			GameObject group = Obj("Loading Group", canvas);
			tm.loadingGroup = group.AddComponent<RectTransform>();
			group.transform.localPosition = new Vector3(0f, -280f, 0f);
			tm.imageLogo = ImageWidget("imgLogo", group, Color.white);
			tm.imageWingL = ImageWidget("imgWingL", group, Color.white);
			tm.imageWingR = ImageWidget("imgWingR", group, Color.white);
			return tm;
		}

		/// <summary>The dialogue box: container with text, continue button and three choice buttons,
		/// the speaker avatar and the overlay gradient (hidden until a dialogue starts).</summary>
		public static DialogueManager BuildDialogueManager(GameObject parent)
		{
			GameObject go = Obj("dialogue manager", parent);
			DialogueManager dm = go.AddComponent<DialogueManager>();
			dm.dialogOverlayGradient = ImageWidget("dialogue overlay", go, new Color(0f, 0f, 0f, 0f), false);
			dm.imgAvatar = Obj("dialogue avatar", go, false);
			dm.imgAvatar.AddComponent<Image>();
			dm.imgAvatar.transform.localPosition = new Vector3(-160f, 0f, 0f);
			GameObject box = Obj("dialogue box", go, false);
			dm.dialogueContainer = box;
			box.AddComponent<Image>();
			dm.dialogText = TextWidget("dialogue text", box, "");
			GameObject cont = Obj("dialogue continue", box);
			dm.dialogContinueButton = cont.AddComponent<Button>();
			TextWidget("dialogue continue label", cont, "Continue");
			dm.choicesButtons = new GameObject[3];
			for (int i = 0; i < dm.choicesButtons.Length; i++)
			{
				GameObject choice = Obj("dialogue choice " + (i + 1), box, false);
				choice.AddComponent<Button>();
				TextWidget("dialogue choice " + (i + 1) + " label", choice, "");
				dm.choicesButtons[i] = choice;
			}
			return dm;
		}

		/// <summary>The follow camera (SevenCamera) with the flick gesture WarriorScript listens to for
		/// its camera-flick jump.</summary>
		public static SevenCamera BuildCamera()
		{
			GameObject go = Obj("Main Camera");
			go.tag = "MainCamera";
			go.transform.position = new Vector3(0f, PlanetRadius + 2f, -8f);
			go.AddComponent<AudioListener>();
			SevenCamera cam = go.AddComponent<SevenCamera>();
			cam._distance = 8f;
			cam._height = 2f;
			go.AddComponent<TouchScript.Gestures.FlickGesture>();
			return cam;
		}

		// ------------------------------------------------------------------ world

		/// <summary>A planet: the attractor that keeps bodies on it and the "game_ground" collider the
		/// hero lands on.</summary>
		public static FauxGravityAttractor BuildPlanet(string name, Vector3 centre)
		{
			GameObject planet = Obj(name);
			planet.tag = "game_ground";
			planet.transform.position = centre;
			planet.transform.localScale = new Vector3(PlanetRadius * 2f, PlanetRadius * 2f, PlanetRadius * 2f);
			planet.AddComponent<SphereCollider>();
			FauxGravityAttractor attractor = planet.AddComponent<FauxGravityAttractor>();
			attractor.gravity = -10f;
			attractor.surfaceRadius = PlanetRadius;
			return attractor;
		}

		/// <summary>Where the hero appears on a planet (PlayerManager spawns him at its own
		/// position).</summary>
		public static Transform Marker(string name, GameObject parent, Vector3 centre, float angle, float height = 0f)
		{
			GameObject go = Obj(name, parent);
			Place(go, centre, angle, height);
			return go.transform;
		}

		// ------------------------------------------------------------------ hero

		/// <summary>
		/// The hero prefab that PlayerManager instantiates ("hero(Clone)"): WarriorScript (a
		/// FauxGravityBody) with its rigidbody, collider, sound source and animation controller, the
		/// quest log, the model with its clips, body and hair renderers, the weapon trail, the
		/// "heroHitBox" trigger with WarriorHitBoxScript, HUD text target, attack effect, shockwave
		/// point, light and weapon mount. The tutorial hero also carries PlayerMovementTutorialControl.
		/// </summary>
		public static GameObject BuildHeroPrefab(bool tutorial)
		{
			GameObject hero = Prefab("hero");
			hero.tag = "Player";
			Body(hero).drag = 4f;
			CapsuleCollider body = hero.AddComponent<CapsuleCollider>();
			body.isTrigger = false;
			hero.AddComponent<AudioSource>();

			GameObject model = Obj("hero model", hero);
			Animation anim = Anim(model,
				("Idle03", 1f), ("Jump", 0.8f), ("Dash01", 0.5f), ("3-slash01B", 1.2f),
				("Smash01_Rolling", 0.6f), ("4-slash01", 1f), ("Run02", 0.8f));
			GameObject bodyMesh = Obj("hero body", model);
			bodyMesh.AddComponent<MeshRenderer>();
			GameObject hairMesh = Obj("hero hair", model);
			hairMesh.AddComponent<MeshRenderer>();

			// Plays the hero's clips on the model's Animation (found among the children).
			AnimationController animationController = hero.AddComponent<AnimationController>();

			// The weapon mount: WeaponManager mounts the equipped weapon (collected_weapons index
			// equipped_weapon; the first save holds weapon 0) and hands its trail look to the trail.
			GameObject weapon = Obj("hero weapon", model);
			WeaponManager weaponManager = weapon.AddComponent<WeaponManager>();
			weaponManager.weaponHolder = weapon.transform;
			weaponManager.weaponPrefabs = new GameObject[] { WeaponPrefab("wooden sword", 1f, Color.white), WeaponPrefab("iron sword", 1.2f, Color.cyan) };
			GameObject trail = Obj("hero weapon trail", weapon);
			WeaponTrail weaponTrail = trail.AddComponent<WeaponTrail>();

			GameObject hitBox = Obj("heroHitBox", hero);
			hitBox.tag = "Player";
			Box(hitBox, true);
			WarriorHitBoxScript hitBoxScript = hitBox.AddComponent<WarriorHitBoxScript>();

			GameObject htTarget = Point("hero hud target", hero, new Vector3(0f, 2f, 0f));
			GameObject forceFx = Obj("hero slash fx", model, false);
			GameObject shockwavePoint = Point("hero shockwave point", hero, new Vector3(1f, 0.2f, 0f));
			GameObject lightGo = Obj("hero light", hero);
			Light light = lightGo.AddComponent<Light>();

			GameObject groundExplode = EffectPrefab("ground explode fx");

			WarriorScript warrior = hero.AddComponent<WarriorScript>();
			warrior.mainChar = model;
			warrior.mainCharBody = bodyMesh;
			warrior.mainCharHair = hairMesh;
			warrior.animationController = animationController;
			warrior.leftSwipe = weaponTrail;
			warrior.weaponManager = weaponManager;
			warrior.mWeaponContainer = weapon;
			warrior.hudTextPrefab = HudTextPrefab("hero hudtext");
			warrior.htTarget = htTarget.transform;
			warrior.forceFX1 = forceFx;
			warrior.shockwavePrefabTarget = shockwavePoint;
			warrior.groundExplodePrefab = groundExplode;
			warrior.playerLight = light;
			warrior.mHeroSkills = new int[] { 1, 2 };
			warrior.diveAttackSFX = Clip("dive attack");
			warrior.dashSFX = Clip("dash");
			warrior.spinSFX = Clip("spin");
			hitBoxScript.parentScript = warrior;

			hero.AddComponent<QuestProgressManager>();
			if (tutorial)
				hero.AddComponent<PlayerMovementTutorialControl>();
			return hero;
		}

		/// <summary>A weapon model with the trail look WeaponManager passes on when it mounts it.</summary>
		public static GameObject WeaponPrefab(string name, float trailHeight, Color colour)
		{
			GameObject weapon = Prefab(name);
			WeaponAttributes attributes = weapon.AddComponent<WeaponAttributes>();
			attributes.trailHeight = trailHeight;
			attributes.startColor = colour;
			attributes.endColor = new Color(colour.r, colour.g, colour.b, 0f);
			return weapon;
		}

		/// <summary>
		/// The PlayerManager (scene singleton) at the hero's start point: it loads the save and
		/// spawns the hero prefab; it holds the camera, the hero HP bar and the shockwave skill
		/// prefab (pooled) with the parent for its ground effects.
		/// </summary>
		public static PlayerManager BuildPlayerManager(GameObject heroPrefab, Transform spawnPoint, SevenCamera cam,
			UI2DSprite hpBar, GameObject shockwavePrefab, GameObject effectsRoot, GameObject uiRoot)
		{
			GameObject go = Obj("player manager");
			go.transform.position = spawnPoint.position;
			go.transform.rotation = spawnPoint.rotation;
			PlayerManager pm = go.AddComponent<PlayerManager>();
			pm.heroPrefab = heroPrefab;
			pm.spawnPoint = spawnPoint;
			pm.mCamera = cam;
			pm.uis = hpBar;
			pm.shockwavePrefab = shockwavePrefab;
			pm.shockwaveTarget = effectsRoot;
			// The warp fade: a black screen sprite faded in and out by PlayTransition.
			UISprite fade = Sprite("warp fade", uiRoot, "black", false);
			fade.alpha = 0f;
			pm.transitionOverlay = FadeIn(fade.gameObject, 0.2f, false);
			return pm;
		}

		// ------------------------------------------------------------------ battle parts

		/// <summary>A projectile (the hero's shockwave, an enemy's shot): ParticleBaseController with
		/// its own FauxGravityBody, rigidbody and trigger collider; pooled, it hides itself after its
		/// life time or on its first hit.</summary>
		public static GameObject ProjectilePrefab(string name, float lifeTime)
		{
			GameObject p = Prefab(name);
			Body(p);
			Sphere(p, true);
			p.AddComponent<FauxGravityBody>();
			ParticleBaseController pbc = p.AddComponent<ParticleBaseController>();
			pbc.autoDestroy = true;
			pbc.particleLifeTime = lifeTime;
			return p;
		}

		/// <summary>A short effect: shown where the game places it, removed after one second (the
		/// pool then makes a new copy when it is asked again).</summary>
		public static GameObject EffectPrefab(string name)
		{
			GameObject p = Prefab(name);
			SParticleHandler life = p.AddComponent<SParticleHandler>();
			life.autoDestroy = true;
			life.particleLifeTime = 1f;
			return p;
		}

		/// <summary>The pooled prefab of that name (null when the pool holds none).</summary>
		public static GameObject Pooled(GenericObjectPooling pool, string prefabName)
		{
			return pool.pooledPrefabs.Find(p => p != null && p.name == prefabName);
		}

		/// <summary>The object pool ("pool") with its prefabs and amounts.</summary>
		public static GenericObjectPooling BuildPool(IList<(GameObject prefab, int amount)> entries)
		{
			GameObject go = Obj("pool");
			GenericObjectPooling pool = go.AddComponent<GenericObjectPooling>();
			pool.willGrow = true;
			foreach (var e in entries)
			{
				pool.pooledPrefabs.Add(e.prefab);
				pool.pooledAmounts.Add(e.amount);
			}
			return pool;
		}

		/// <summary>Touch controllers: the left half (press moves left, release stops) and the right
		/// half; both take taps (double tap dashes) and flicks (up jumps, down dives).</summary>
		public static void BuildGestureControllers(GameObject parent)
		{
			foreach (bool left in new[] { true, false })
			{
				GameObject go = Obj(left ? "gesture left" : "gesture right", parent);
				go.AddComponent<BoxCollider>();
				go.AddComponent<TouchScript.Gestures.TapGesture>();
				// Both the jump (flick up) and the dive (flick down) need a flick set to Up.
				go.AddComponent<TouchScript.Gestures.FlickGesture>().Direction = TouchScript.Gestures.FlickGesture.GestureDirection.Up;
				go.AddComponent<TouchScript.Gestures.PressGesture>();
				go.AddComponent<TouchScript.Gestures.ReleaseGesture>();
				GameGestureController ggc = go.AddComponent<GameGestureController>();
				ggc.isLeftGestureController = left;
				ggc.doubleTapDetectDelay = 0.3f;
			}
		}

		/// <summary>The on-screen joystick (tagged "joystick", a GUITexture with a blank texture at
		/// the lower left).</summary>
		public static Joystick BuildJoystick(GameObject parent)
		{
			GameObject go = Obj("joystick", parent);
			go.tag = "joystick";
			GUITexture gui = go.AddComponent<GUITexture>();
			gui.texture = new Texture2D(64, 64);
			gui.pixelInset = new Rect(40f, 40f, 100f, 100f);
			Joystick stick = go.AddComponent<Joystick>();
			stick.deadZone = new Vector2(0.2f, 0.2f);
			stick.normalize = true;
			return stick;
		}

		// ------------------------------------------------------------------ battle scene

		public static readonly Vector3 PlanetCentre = Vector3.zero;
		public static readonly Vector3 Planet2Centre = new Vector3(40f, 0f, 0f);

		/// <summary>
		/// What a stage and the tutorial share: Messenger clean-up, the NGUI root with the HUD and
		/// treasure roots, the uGUI canvas with the transition and the dialogue box, sound manager,
		/// camera, two planets with their warp targets, the effects root, the pool (shockwave, spawn
		/// and hit effects, enemy projectiles; the caller adds its enemies), the HUD (hero HP bar,
		/// treasure counter, skill buttons, pause, gestures, joystick), the GameManager with its
		/// game-over and stage-clear groups, the LevelManager and the PlayerManager with the hero.
		/// </summary>
		public static GameManager BuildBattle(bool tutorial, out GenericObjectPooling pool,
			out GameObject dropPrefab, out GameObject enemyProjectile, out GameObject enemySkillFx)
		{
			EnsureMessengerHelper();
			GameObject uiRoot = BuildUIRoot();
			GameObject canvas = Obj("Canvas");
			BuildSoundManager();
			SevenCamera cam = BuildCamera();

			FauxGravityAttractor planet = BuildPlanet("planet", PlanetCentre);
			FauxGravityAttractor planet2 = BuildPlanet("planet 2", Planet2Centre);
			GameObject effects = Obj("effects");
			GameObject warpTargets = Obj("warp targets");
			Transform warpTarget1 = Marker("warp target 1", warpTargets, PlanetCentre, -20f);
			Transform warpTarget2 = Marker("warp target 2", warpTargets, Planet2Centre, 0f);
			Transform heroStart = Marker("hero start", null, PlanetCentre, 0f, 0f);
			Transform enemyReset = Marker("enemy reset point", null, PlanetCentre, 180f);

			// Pooled prefabs. The spawn and hit effects must never run dry (their users do not check
			// for null), so the pool grows; the effects remove themselves after a second.
			GameObject shockwave = ProjectilePrefab("shockwave", 2f);
			enemyProjectile = ProjectilePrefab("enemy projectile", 2f);
			GameObject spawnFx = EffectPrefab("spawn fx");
			GameObject slashFx = EffectPrefab("slash fx");
			GameObject dropRare = EffectPrefab("item drop rare fx");
			GameObject dropEpic = EffectPrefab("item drop epic fx");
			GameObject dropMythical = EffectPrefab("item drop mythical fx");
			GameObject dropLegendary = EffectPrefab("item drop legendary fx");
			pool = BuildPool(new List<(GameObject, int)>
			{
				(shockwave, 3), (enemyProjectile, 4), (spawnFx, 6), (slashFx, 4),
				(dropRare, 1), (dropEpic, 1), (dropMythical, 1), (dropLegendary, 1)
			});

			enemySkillFx = EffectPrefab("enemy skill fx");
			dropPrefab = Prefab("treasure");
			dropPrefab.AddComponent<UISprite>().spriteName = "orb";
			dropPrefab.AddComponent<DropTreasureManager>();
			GameObject deathFx = EffectPrefab("death fx");
			GameObject itemDrop = Prefab("item drop");
			Body(itemDrop);
			itemDrop.AddComponent<FauxGravityBody>();
			itemDrop.AddComponent<DroppedItemManager>();
			GameObject itemDropTrigger = Obj("item drop trigger", itemDrop);
			Sphere(itemDropTrigger, true);
			itemDropTrigger.AddComponent<ItemDropTrigger>();

			// HUD
			GameObject hud = Obj("hud", uiRoot);
			UI2DSprite hpBar = Fill("hero hp bar", hud, 1f);
			UILabel treasureCounter = Label("treasure counter", hud, "x0");
			BuildSkillButtons(hud);
			BuildGestureControllers(hud);
			BuildJoystick(hud);

			// GameManager and its groups
			GameObject gmGo = Obj("game manager");
			GameManager gm = gmGo.AddComponent<GameManager>();
			gm.isTutorialLevel = tutorial;
			gm.treasureAcquiredLabel = treasureCounter;
			gm.m_Attractor = new FauxGravityAttractor[] { planet, planet2 };
			gm.warpTarget = new Transform[] { warpTarget1, warpTarget2 };
			gm.enemyResetPosition = enemyReset;
			gm.deathPrefab = deathFx;
			gm.deathPrefabTarget = effects;
			gm.itemDropParentPrefab = itemDrop;
			gm.spawn_anim_prefab = spawnFx;
			gm.item_drop_rare_prefab = dropRare;
			gm.item_drop_epic_prefab = dropEpic;
			gm.item_drop_mythical_prefab = dropMythical;
			gm.item_drop_legendary_prefab = dropLegendary;
			gm.item_drop_armor = Prefab("item drop armor");
			gm.item_drop_boots = Prefab("item drop boots");
			gm.item_drop_cloak = Prefab("item drop cloak");
			gm.item_drop_weapon = Prefab("item drop weapon");
			gm.monsters = new GameObject[0];
			gm.spawnGroupCount = new int[0];

			GameObject gameOver = Obj("game over", uiRoot, false);
			Label("game over title", gameOver, "GAME OVER");
			ButtonWidget("btnRestart", gameOver, "Revive (2 runes)");
			ButtonWidget("btnGameOverLevelSelect", gameOver, "Level Select");
			gm.gameOverGroup = gameOver;

			GameObject clear = Obj("stage clear", uiRoot, false);
			UISprite clearBack = clear.AddComponent<UISprite>();
			clearBack.spriteName = "panel";
			clearBack.alpha = 0f;
			FadeIn(clear, 0.5f, false);
			Label("stage clear title", clear, "STAGE CLEAR");
			gm.stageClearStars = new GameObject[3];
			for (int i = 0; i < 3; i++)
				gm.stageClearStars[i] = Sprite("star " + (i + 1), clear, "star", false).gameObject;
			gm.weaponOrbCollectedLabel = Label("attack orbs", clear, "x0");
			gm.armorOrbCollectedLabel = Label("defense orbs", clear, "x0");
			gm.healthOrbCollectedLabel = Label("health orbs", clear, "x0");
			gm.BtnNextLevel = ButtonWidget("btnNextLevel", clear, "Next Level", false);
			ButtonWidget("btnLevelSelect", clear, "Level Select");
			ButtonWidget("btnDoubleReward", clear, "Double Reward");
			gm.UIDoubleRewardOverlay = Sprite("double reward overlay", clear, "overlay", false).gameObject;
			GameObject doubled = Obj("double reward", clear, false);
			gm.UIDoubleReward = doubled;
			gm.doubleAttackRuneLabel = Label("double attack orbs", doubled, "x0");
			gm.doubleDefenseRuneLabel = Label("double defense orbs", doubled, "x0");
			gm.doubleHealthRuneLabel = Label("double health orbs", doubled, "x0");
			// The stage-clear tweens sit on the GameManager object itself (GetComponents<UIPlayTween>).
			UIPlayTween showClear = gmGo.AddComponent<UIPlayTween>();
			showClear.tweenTarget = clear;

			GameObject pause = Obj("pause menu", uiRoot, false);
			ButtonWidget("btnResume", pause, "Resume");
			ButtonWidget("btnPauseLevelSelect", pause, "Level Select");
			ButtonWidget("btnPause", hud, "Pause");

			Obj("level manager").AddComponent<LevelManager>();

			GameObject heroPrefab = BuildHeroPrefab(tutorial);
			BuildPlayerManager(heroPrefab, heroStart, cam, hpBar, shockwave, effects, uiRoot);

			BuildTransitionManager();
			BuildDialogueManager(canvas);
			return gm;
		}

		// ------------------------------------------------------------------ enemies

		/// <summary>The FSM names EnemyAI and EnemyBossAI look up; their actions (aggro, range, attack)
		/// are the host's `set`/`send` commands.</summary>
		public static readonly string[] EnemyFsmNames =
		{
			"Animation Control", "Hitbox Range Finder", "Range Finder", "Aggro Handler", "Attack Range Handler", "Attack Handler"
		};

		public static void AddEnemyFsms(GameObject root)
		{
			foreach (string fsmName in EnemyFsmNames)
			{
				PlayMakerFSM fsm = root.AddComponent<PlayMakerFSM>();
				fsm.FsmName = fsmName;
			}
		}

		/// <summary>
		/// Makes an EnemyAI monster of root (a prefab or a scene object): rigidbody and body collider
		/// (tag "enemies", the hero lands on it), EnemySpawnData, the model with its clips, the
		/// "enemyHitBox" trigger the hero's hit box finds, HUD texts, ranged point, optional shield
		/// and skill, the six PlayMaker FSMs and the treasure token it drops.
		/// </summary>
		public static EnemyAI SetupEnemyAI(GameObject root, string label, GenericObjectPooling pool, GameObject dropPrefab,
			GameObject projectilePrefab, GameObject skillFxPrefab, int[] skillIds, bool shield)
		{
			root.tag = "enemies";
			Body(root).drag = 4f;
			root.AddComponent<CapsuleCollider>();
			EnemySpawnData spawnData = root.AddComponent<EnemySpawnData>();
			spawnData.isUpperHemishpere = true;

			GameObject model = Obj(label + " model", root);
			Anim(model, ("Idle", 1f), ("Walk", 0.8f), ("Attack", 1f), ("Death", 1f), ("Skill", 1.2f));
			GameObject hitBox = EnemyHitBox(label + " hitbox", root);
			GameObject htTarget = Point(label + " hud target", root, new Vector3(0f, 1.5f, 0f));
			GameObject rangedPoint = Point(label + " ranged point", root, new Vector3(0.8f, 0.5f, 0f));

			EnemyAI ai = root.AddComponent<EnemyAI>();
			ai.spawnData = spawnData;
			ai.go_Animation = model;
			ai.go_HitBox = hitBox;
			ai.htTarget = htTarget.transform;
			ai.idleAnimName = "Idle";
			ai.walkAnimName = "Walk";
			ai.attackAnimName = "Attack";
			ai.deathAnimName = "Death";
			ai.hudTextPrefab = HudTextPrefab(label + " hudtext");
			ai.hudTextDamagePrefab = HudTextPrefab(label + " damage");
			ai.DropItem_Prefab = dropPrefab;
			ai.treasureDropChance = 100;
			ai.monster_id = 100;
			ai.expToGive = 3;
			ai.hitpoints = 100f;
			ai.totalHitpoints = 100f;
			// Hit ratings: a basic strike lands on the hero about one time in three (dex 20 gives
			// 10 of 30), a skill or projectile about half the time (hit 15).
			ai.baseDex = 20;
			ai.baseHit = 15;
			ai.rangedTarget = rangedPoint;
			ai.rangedParticlePrefab = projectilePrefab;
			ai.slashFX_prefab = Pooled(pool, "slash fx");
			if (shield)
			{
				ai.isShieldUp = true;
				ai.shieldModel = Obj(label + " shield", model);
			}
			if (skillIds != null && skillIds.Length > 0)
				SetSkills(ai, skillFxPrefab, projectilePrefab, skillIds);
			AddEnemyFsms(root);
			return ai;
		}

		/// <summary>Skill slots of an EnemyAI: the first melee, the others ranged (projectile), each
		/// with a 30 % proc chance.</summary>
		static void SetSkills(EnemyAI ai, GameObject skillFxPrefab, GameObject projectilePrefab, int[] skillIds)
		{
			int n = skillIds.Length;
			ai.hasSkill = true;
			ai.skillFXPrefab = skillFxPrefab;
			ai.skill_id = (int[])skillIds.Clone();
			ai.skillTypeMelee = new bool[n];
			ai.skill_damage = new int[n];
			ai.skillDamageInterval = new float[n];
			ai.skillAnimName = new string[n];
			ai.skill_effect_id = new int[n];
			ai.skill_proc_chance = new int[n];
			ai.isSkillInCooldown = new bool[n];
			ai.skillParticlePrefab = new GameObject[n];
			for (int i = 0; i < n; i++)
			{
				ai.skillTypeMelee[i] = i == 0;
				ai.skill_damage[i] = 8 + 4 * i;
				ai.skillDamageInterval[i] = 0.4f;
				ai.skillAnimName[i] = "Skill";
				ai.skill_effect_id[i] = i;
				ai.skill_proc_chance[i] = 30;
				ai.skillParticlePrefab[i] = projectilePrefab;
			}
		}

		/// <summary>The skill buttons "UIButtonAction1"/"UIButtonAction2": each holds a UIBtnAction
		/// with its cooldown sprite (fill 1 = ready).</summary>
		public static void BuildSkillButtons(GameObject parent)
		{
			for (int i = 1; i <= 2; i++)
			{
				GameObject button = ButtonWidget("UIButtonAction" + i, parent, "Skill " + i);
				GameObject action = Obj("skill " + i + " action", button);
				UIBtnAction btn = action.AddComponent<UIBtnAction>();
				btn.cooldownSprite = Fill("skill " + i + " cooldown", action, 1f);
			}
		}
	}
}
