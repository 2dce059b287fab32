using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TouchScript.Gestures;

namespace GameHost
{
	/// <summary>
	/// The town map (SevenConstants.MAP_TOWN): the hero on the town planet (PlayerManager spawns
	/// "hero(Clone)" with WarriorScript and QuestProgressManager; a GameManager with no monsters holds
	/// the planet), the tutorials (MapTutorial, DialogueManager and its box), the NPCs "NPC 1" and
	/// "NPC 2" with the shared NPCDialogWindow, and the inventory: item buttons with InvItemHandler
	/// and the item window InvInfoWIndow (GlobalScript.use.InvInfoWindow).
	///
	/// PlayerManager sends the player's stats to the NPCs on the second frame, so press an NPC after
	/// `wait 0.1` or later. Host commands for the town's buttons:
	///   send NPC 1 OnPress true                       press an NPC (quest list or greeting)
	///   send questRow 1 OnClick                       open a quest of the list
	///   send NPCDialogWindow onConfirmAcceptQuest     Accept   (onNpcDialogDetailsDeclined: Decline,
	///                                                 onCompleteQuest: Complete)
	///   send item Wooden Sword OnClick                click an item button (opens the item window and
	///   send item Wooden Sword OnItemBtnClick          plays the click), then its handler loads the item
	///   send InvInfoWindow OnItemEquip                EQUIP/UNEQUIP  (OnItemDestroy: destroy)
	///   send MapTutorial OnStartPowerUpTutorialPressed the power-up tutorial button
	///   send DialogueManager OnContinueDialogue [N]   continue a dialogue (N: the choice)
	/// </summary>
	public static class TownScene
	{
		/// <summary>Item buttons in the inventory grid.</summary>
		public const int InventorySlots = 8;

		/// <summary>Radius of the town planet; the hero stands on its surface.</summary>
		public const float PlanetRadius = 10f;

		public static void Build()
		{
			SceneRegistry.AddSoundManager();

			// ------------------------------------------------ world: planet, stage holder, camera
			GameObject planet = new GameObject("Town Planet");
			planet.tag = "game_ground";
			FauxGravityAttractor attractor = planet.AddComponent<FauxGravityAttractor>();
			attractor.surfaceRadius = PlanetRadius;
			planet.AddComponent<SphereCollider>();

			GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
			gameManager.stageId = 0;
			gameManager.isTutorialLevel = false;
			gameManager.m_Attractor = new FauxGravityAttractor[] { attractor };
			gameManager.monsters = new GameObject[0];
			gameManager.spawnGroupCount = new int[0];
			gameManager.warpTarget = new Transform[] { planet.transform };
			gameManager.enemyResetPosition = planet.transform;
			gameManager.stageClearStars = new GameObject[0];

			GameObject cameraGo = new GameObject("Main Camera");
			cameraGo.transform.position = new Vector3(0f, PlanetRadius + 2f, -8f);
			SevenCamera camera = cameraGo.AddComponent<SevenCamera>();
			cameraGo.AddComponent<FlickGesture>();

			GameObject fxRoot = new GameObject("FX Root");

			// ------------------------------------------------ HUD and screen UI
			GameObject hudRoot = new GameObject("HUD Root");
			hudRoot.AddComponent<HudRootCon>();

			GameObject townUi = new GameObject("Town UI");
			UI2DSprite heroHpBar = SceneRegistry.Child(townUi, "heroHpBar").AddComponent<UI2DSprite>();
			UISprite warpOverlay = SceneRegistry.Sprite(townUi, "spriteWarpOverlay", "black");
			warpOverlay.color = Color.black;
			TweenAlpha warpFade = warpOverlay.gameObject.AddComponent<TweenAlpha>();
			warpFade.from = 0f;
			warpFade.to = 1f;
			warpFade.duration = 0.2f;
			warpFade.enabled = false;
			warpOverlay.gameObject.SetActive(false);
			SceneRegistry.Button(townUi, "btnPowerUpTutorial", "Power Up");

			// ------------------------------------------------ the player
			GameObject spawn = new GameObject("Hero Spawn");
			spawn.transform.position = new Vector3(0f, PlanetRadius, 0f);

			PlayerManager playerManager = new GameObject("PlayerManager").AddComponent<PlayerManager>();
			playerManager.heroPrefab = BuildHeroPrefab();
			playerManager.spawnPoint = spawn.transform;
			playerManager.mCamera = camera;
			playerManager.uis = heroHpBar;
			playerManager.shockwaveTarget = fxRoot;
			playerManager.transitionOverlay = warpFade;

			new GameObject("ItemManager").AddComponent<ItemManager>();

			// ------------------------------------------------ dialogues and tutorials
			DialogueManager dialogueManager = BuildDialogue();

			UISprite tutorialOverlay = SceneRegistry.Sprite(townUi, "tutorialOverlay", "overlay");
			tutorialOverlay.color = new Color(0f, 0f, 0f, 0.5f);
			MapTutorial mapTutorial = new GameObject("MapTutorial").AddComponent<MapTutorial>();
			mapTutorial.dialogManager = dialogueManager;
			mapTutorial.nguiOverlay = tutorialOverlay.gameObject;

			// ------------------------------------------------ NPCs
			NPCDialogWindow window = BuildNpcDialogWindow();
			BuildNpc("NPC 1", 1, window, new Vector3(-3f, PlanetRadius, 0f));
			BuildNpc("NPC 2", 2, window, new Vector3(3f, PlanetRadius, 0f));

			// ------------------------------------------------ inventory
			BuildInventory();

			SceneRegistry.AddTransitionManager();
		}

		// ---------------------------------------------------------------- hero

		/// <summary>
		/// The hero prefab PlayerManager instantiates: body with rigidbody, collider and audio,
		/// WarriorScript with the model, animation, weapon trail and HUD text prefab it reads, the
		/// quest log (QuestProgressManager) and the weapon mount.
		/// </summary>
		private static GameObject BuildHeroPrefab()
		{
			GameObject hero = Engine.CreatePrefab("hero");
			hero.tag = "Player";
			Rigidbody body = hero.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.drag = 4f;
			hero.AddComponent<CapsuleCollider>();
			hero.AddComponent<AudioSource>();

			GameObject mainChar = SceneRegistry.Child(hero, "mainChar");
			mainChar.AddComponent<Animation>();
			AnimationController animationController = mainChar.AddComponent<AnimationController>();
			GameObject mainCharBody = SceneRegistry.Child(mainChar, "body");
			mainCharBody.AddComponent<MeshRenderer>();
			GameObject mainCharHair = SceneRegistry.Child(mainChar, "hair");
			mainCharHair.AddComponent<MeshRenderer>();
			WeaponTrail trail = SceneRegistry.Child(mainChar, "weaponTrail").AddComponent<WeaponTrail>();
			GameObject weaponContainer = SceneRegistry.Child(mainChar, "weaponContainer");
			GameObject hudTarget = SceneRegistry.Child(hero, "hudTarget");
			hudTarget.transform.localPosition = new Vector3(0f, 2f, 0f);
			GameObject shockwaveSpawn = SceneRegistry.Child(hero, "shockwaveSpawn");
			Light light = SceneRegistry.Child(hero, "heroLight").AddComponent<Light>();

			WeaponManager weaponManager = hero.AddComponent<WeaponManager>();
			weaponManager.weaponHolder = weaponContainer.transform;
			weaponManager.weaponPrefabs = new GameObject[] { WeaponPrefab("weapon Wooden Sword") };

			WarriorScript warrior = hero.AddComponent<WarriorScript>();
			warrior.animationController = animationController;
			warrior.leftSwipe = trail;
			warrior.weaponManager = weaponManager;
			warrior.mWeaponContainer = weaponContainer;
			warrior.mainChar = mainChar;
			warrior.mainCharBody = mainCharBody;
			warrior.mainCharHair = mainCharHair;
			warrior.hudTextPrefab = HudTextPrefab("heroHudText");
			warrior.htTarget = hudTarget.transform;
			warrior.levelUpPrefab = Engine.CreatePrefab("levelUp");
			warrior.levelUpTarget = hudTarget;
			warrior.shockwavePrefabTarget = shockwaveSpawn;
			warrior.groundExplodePrefab = Engine.CreatePrefab("groundExplode");
			warrior.forceFX1 = Engine.CreatePrefab("forceFX");
			warrior.mHeroSkills = new int[] { 1, 2 };
			warrior.playerLight = light;
			warrior.diveAttackSFX = SceneRegistry.Clip("dive");
			warrior.dashSFX = SceneRegistry.Clip("dash");
			warrior.spinSFX = SceneRegistry.Clip("spin");

			hero.AddComponent<QuestProgressManager>();
			return hero;
		}

		private static GameObject WeaponPrefab(string name)
		{
			GameObject weapon = Engine.CreatePrefab(name);
			WeaponAttributes attributes = weapon.AddComponent<WeaponAttributes>();
			attributes.trailHeight = 1f;
			attributes.startColor = Color.white;
			attributes.endColor = new Color(1f, 1f, 1f, 0f);
			return weapon;
		}

		/// <summary>A floating HUD text: HUDText following a world object.</summary>
		public static GameObject HudTextPrefab(string name)
		{
			GameObject prefab = Engine.CreatePrefab(name);
			prefab.AddComponent<UIFollowTarget>();
			prefab.AddComponent<HUDText>();
			return prefab;
		}

		// ---------------------------------------------------------------- dialogue box

		/// <summary>
		/// DialogueManager and its box: the overlay gradient, the avatar that slides in, the text, the
		/// continue button and three choice buttons (each with a child Text).
		/// </summary>
		private static DialogueManager BuildDialogue()
		{
			GameObject ui = new GameObject("Dialogue UI");
			Image gradient = SceneRegistry.Image(ui, "imgOverlayGradient", new Color(0f, 0f, 0f, 0f));
			gradient.gameObject.SetActive(false);

			GameObject avatar = SceneRegistry.Image(ui, "imgAvatar", Color.white).gameObject;
			avatar.transform.localPosition = new Vector3(-160f, 0f, 0f);
			avatar.SetActive(false);

			GameObject container = SceneRegistry.Child(ui, "dialogueContainer");
			Text text = SceneRegistry.Text(container, "textDialog", string.Empty);
			GameObject continueGo = SceneRegistry.Child(container, "btnContinue");
			Button continueButton = continueGo.AddComponent<Button>();
			SceneRegistry.Text(continueGo, "Text", "Continue");
			GameObject[] choices = new GameObject[3];
			for (int i = 0; i < choices.Length; i++)
			{
				choices[i] = SceneRegistry.Child(container, "btnChoice" + (i + 1));
				choices[i].AddComponent<Button>();
				SceneRegistry.Text(choices[i], "Text", string.Empty);
				choices[i].SetActive(false);
			}
			container.SetActive(false);

			DialogueManager manager = new GameObject("DialogueManager").AddComponent<DialogueManager>();
			manager.dialogueContainer = container;
			manager.dialogText = text;
			manager.dialogContinueButton = continueButton;
			manager.choicesButtons = choices;
			manager.imgAvatar = avatar;
			manager.dialogOverlayGradient = gradient;
			return manager;
		}

		// ---------------------------------------------------------------- NPCs

		private static void BuildNpc(string name, int npcId, NPCDialogWindow window, Vector3 position)
		{
			GameObject npc = new GameObject(name);
			npc.transform.position = position;
			npc.AddComponent<BoxCollider>();
			// the quest icon over the NPC; NpcCharacter shows it when a quest is left to give
			GameObject icon = SceneRegistry.Sprite(npc, "questIcon", "quest_icon").gameObject;
			icon.SetActive(false);
			NpcCharacter character = npc.AddComponent<NpcCharacter>();
			character.npc_id = npcId;
			character.quest_ico_go = icon;
			character.dialogWindow = window;
		}

		/// <summary>
		/// The NPC dialog window: name and portrait, the greeting group, the quest list (a grid of
		/// reused rows) and the quest details with Accept/Decline/Complete/Abandon. The window stays
		/// open (its quest-click listener lives while it is enabled); its groups start hidden.
		/// </summary>
		private static NPCDialogWindow BuildNpcDialogWindow()
		{
			GameObject root = new GameObject("NPCDialogWindow");
			UILabel npcName = SceneRegistry.Label(root, "labelNpcName", string.Empty);
			UISprite portrait = SceneRegistry.Sprite(root, "spriteNpcPortrait", string.Empty);

			GameObject groupNpcDialog = SceneRegistry.Child(root, "groupNpcDialog");
			UILabel npcDialog = SceneRegistry.Label(groupNpcDialog, "labelNpcDialog", string.Empty);
			groupNpcDialog.SetActive(false);

			GameObject groupQuestListing = SceneRegistry.Child(root, "groupQuestListing");
			GameObject grid = SceneRegistry.Child(groupQuestListing, "gridQuestList");
			for (int i = 1; i <= 3; i++)
			{
				GameObject row = SceneRegistry.Child(grid, "questRow " + i);
				row.AddComponent<UIButton>();
				DSPlaySound click = row.AddComponent<DSPlaySound>();
				click.trigger = DSPlaySound.Trigger.OnClick;
				row.AddComponent<UIQuestListItem>();
				SceneRegistry.Label(row, "labelQuestTitle", string.Empty);
				SceneRegistry.Sprite(row, "spriteQuestIcon", "quest_icon");
				SceneRegistry.Label(row, "labelQuestStatus", string.Empty);
			}
			groupQuestListing.SetActive(false);

			GameObject groupQuestDetails = SceneRegistry.Child(root, "groupQuestDetails");
			UILabel title = SceneRegistry.Label(groupQuestDetails, "labelDetailTitle", string.Empty);
			UILabel description = SceneRegistry.Label(groupQuestDetails, "labelDetailDescription", string.Empty);
			UILabel rewards = SceneRegistry.Label(groupQuestDetails, "labelDetailRewards", string.Empty);
			GameObject accept = SceneRegistry.Button(groupQuestDetails, "btnAccept", "Accept");
			GameObject decline = SceneRegistry.Button(groupQuestDetails, "btnDecline", "Decline");
			GameObject complete = SceneRegistry.Button(groupQuestDetails, "btnComplete", "Complete");
			GameObject abandon = SceneRegistry.Button(groupQuestDetails, "btnAbandon", "Abandon");
			abandon.SetActive(false);
			groupQuestDetails.SetActive(false);

			NPCDialogWindow window = root.AddComponent<NPCDialogWindow>();
			window.groupNpcDialog = groupNpcDialog.transform;
			window.groupQuestDetails = groupQuestDetails.transform;
			window.groupQuestListing = groupQuestListing.transform;
			window.goSpriteAccept = accept.transform;
			window.goSpriteDecline = decline.transform;
			window.goSpriteComplete = complete.transform;
			window.goSpriteAbandon = abandon.transform;
			window.gridQuestList = grid.transform;
			window.lblNpcName = npcName;
			window.spriteNPCPortrait = portrait;
			window.lblNpcDialog = npcDialog;
			window.lblTitle = title;
			window.lblDescription = description;
			window.lblRewards = rewards;
			return window;
		}

		// ---------------------------------------------------------------- inventory

		/// <summary>
		/// GlobalScript (it points the item buttons at the item window), the item window and the
		/// inventory grid's buttons. The buttons show the player's items: once PlayerManager has
		/// loaded the player (first frame), each button gets one item of
		/// PlayerManager.use.mSevenPlayer.playerItems and is named "item NAME" ("item NAME 2" for a
		/// second one); a player without items gets the starting set from ItemManager's table (every
		/// item, plus a second Wooden Sword and Leather Helmet).
		/// </summary>
		private static void BuildInventory()
		{
			GameObject infoWindow = new GameObject("InvInfoWindow");
			GlobalScript global = new GameObject("GlobalScript").AddComponent<GlobalScript>();
			global.InvInfoWindow = infoWindow;

			GameObject inventory = new GameObject("Inventory");
			EquipmentWindowHandler inventoryMain = inventory.AddComponent<EquipmentWindowHandler>();
			GameObject grid = SceneRegistry.Child(inventory, "gridInventory");
			UIInventoryGridScript inventoryGrid = grid.AddComponent<UIInventoryGridScript>();
			UIStatsScript stats = SceneRegistry.Child(inventory, "Stats").AddComponent<UIStatsScript>();

			InvItemHandler[] slots = new InvItemHandler[InventorySlots];
			for (int i = 0; i < slots.Length; i++)
			{
				GameObject slot = SceneRegistry.Button(grid, "item slot " + (i + 1), string.Empty);
				slot.AddComponent<UISprite>();
				slot.AddComponent<UIPlayTween>();
				slots[i] = slot.AddComponent<InvItemHandler>();
			}

			UILabel itemTitle = SceneRegistry.Label(infoWindow, "labelItemTitle", string.Empty);
			UILabel itemDescription = SceneRegistry.Label(infoWindow, "labelItemDescription", string.Empty);
			UISprite itemSprite = SceneRegistry.Sprite(infoWindow, "spriteItem", string.Empty);
			GameObject attackGroup = SceneRegistry.Child(infoWindow, "groupAttack");
			UILabel damage = SceneRegistry.Label(attackGroup, "labelDamage", string.Empty);
			GameObject defenseGroup = SceneRegistry.Child(infoWindow, "groupDefense");
			UILabel defense = SceneRegistry.Label(defenseGroup, "labelDefense", string.Empty);
			GameObject equip = SceneRegistry.Button(infoWindow, "btnEquip", "EQUIP");
			GameObject destroy = SceneRegistry.Button(infoWindow, "btnDestroy", "DESTROY");

			InvInfoWIndow info = infoWindow.AddComponent<InvInfoWIndow>();
			info.positiveBtn = equip;
			info.negativeBtn = destroy;
			info.UiInventoryBGMain = inventoryMain;
			info.UiInventoryGrid = inventoryGrid;
			info.UIStats = stats;
			info.infoWindowTitle = itemTitle;
			info.infoWindowDescription = itemDescription;
			info.infoWindowSprite = itemSprite;
			info.uilDamage = damage;
			info.uilDefense = defense;
			info.attackLblGroup = attackGroup;
			info.defenseLblGroup = defenseGroup;
			// opened by an item button's UIPlayTween
			infoWindow.SetActive(false);

			// The grid is filled after the first frame's updates: PlayerManager has loaded the
			// player in Awake and ItemManager has read its table in Start.
			Action fill = null;
			fill = () =>
			{
				Engine.FrameUpdate -= fill;
				FillInventory(slots);
			};
			Engine.FrameUpdate += fill;
		}

		private static void FillInventory(InvItemHandler[] slots)
		{
			if (slots.Length == 0 || slots[0] == null || PlayerManager.use == null || PlayerManager.use.mSevenPlayer == null)
				return;
			List<Equipment> items = PlayerManager.use.mSevenPlayer.playerItems;
			if (items == null)
				items = PlayerManager.use.mSevenPlayer.playerItems = new List<Equipment>();
			if (items.Count == 0 && ItemManager.instance != null && ItemManager.instance.equipment_table != null)
			{
				foreach (Equipment e in ItemManager.instance.equipment_table)
					items.Add(CommonUtils.Clone<Equipment>(e));
				foreach (int id in new int[] { 0, 100 })
				{
					Equipment e = ItemManager.instance.getEquipmentByItemId(id);
					if (e != null)
						items.Add(CommonUtils.Clone<Equipment>(e));
				}
			}

			Dictionary<string, int> seen = new Dictionary<string, int>();
			for (int i = 0; i < slots.Length; i++)
			{
				InvItemHandler slot = slots[i];
				if (slot == null)
					continue;
				if (i >= items.Count)
				{
					slot.equipment = null;
					slot.gameObject.SetActive(false);
					continue;
				}
				Equipment item = items[i];
				item.invId = i;
				slot.equipment = item;
				int count;
				seen.TryGetValue(item.name, out count);
				seen[item.name] = ++count;
				slot.gameObject.name = "item " + item.name + (count > 1 ? " " + count : string.Empty);
				slot.GetComponent<UISprite>().spriteName = item.spriteName;
				Transform label = slot.transform.Find("Label");
				if (label != null)
					label.GetComponent<UILabel>().text = item.name;
			}
		}
	}
}
