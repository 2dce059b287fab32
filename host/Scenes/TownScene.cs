using UnityEngine;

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
	///   send "NPC 1" OnPress true                     press an NPC (quest list or greeting)
	///   send "questRow 1" OnClick                     open a quest of the list
	///   send NPCDialogWindow onConfirmAcceptQuest     Accept   (onNpcDialogDetailsDeclined: Decline,
	///                                                 onCompleteQuest: Complete)
	///   send "item slot 1" OnClick                    click an item button (opens the item window and
	///   send "item slot 1" OnItemBtnClick              plays the click), then its handler loads the item
	///   send InvInfoWindow OnItemEquip                EQUIP/UNEQUIP  (OnItemDestroy: destroy)
	///   send MapTutorial OnStartPowerUpTutorialPressed the power-up tutorial button
	///   send "dialogue manager" OnContinueDialogue [N] continue a dialogue (N: the choice)
	/// </summary>
	public static class TownScene
	{
		/// <summary>Item buttons in the inventory grid.</summary>
		public const int InventorySlots = 8;

		public static void Build()
		{
			SceneParts.BuildSoundManager();

			// ------------------------------------------------ world: planet, stage holder, camera
			FauxGravityAttractor attractor = SceneParts.BuildPlanet("Town Planet", Vector3.zero);
			Transform planet = attractor.transform;

			GameManager gameManager = SceneParts.Obj("GameManager").AddComponent<GameManager>();
			gameManager.stageId = 0;
			gameManager.isTutorialLevel = false;
			gameManager.m_Attractor = new FauxGravityAttractor[] { attractor };
			gameManager.monsters = new GameObject[0];
			gameManager.spawnGroupCount = new int[0];
			gameManager.warpTarget = new Transform[] { planet };
			gameManager.enemyResetPosition = planet;
			gameManager.stageClearStars = new GameObject[0];

			SevenCamera camera = SceneParts.BuildCamera();
			GameObject fxRoot = SceneParts.Obj("FX Root");

			// ------------------------------------------------ HUD and screen UI
			GameObject uiRoot = SceneParts.BuildUIRoot();
			GameObject townUi = SceneParts.Obj("Town UI", uiRoot);
			UI2DSprite heroHpBar = SceneParts.Fill("heroHpBar", townUi, 1f);
			SceneParts.ButtonWidget("btnPowerUpTutorial", townUi, "Power Up");

			// ------------------------------------------------ the player
			Transform spawn = SceneParts.Marker("Hero Spawn", null, Vector3.zero, 0f);
			SceneParts.BuildPlayerManager(SceneParts.BuildHeroPrefab(false), spawn, camera, heroHpBar, null, fxRoot, townUi);

			SceneParts.Obj("ItemManager").AddComponent<ItemManager>();

			// ------------------------------------------------ dialogues and tutorials
			DialogueManager dialogueManager = SceneParts.BuildDialogueManager(SceneParts.Obj("Canvas"));

			UISprite tutorialOverlay = SceneParts.Sprite("tutorialOverlay", townUi, "overlay");
			tutorialOverlay.color = new Color(0f, 0f, 0f, 0.5f);
			MapTutorial mapTutorial = SceneParts.Obj("MapTutorial").AddComponent<MapTutorial>();
			mapTutorial.dialogManager = dialogueManager;
			mapTutorial.nguiOverlay = tutorialOverlay.gameObject;

			// ------------------------------------------------ NPCs
			NPCDialogWindow window = BuildNpcDialogWindow();
			BuildNpc("NPC 1", 1, window, new Vector3(-3f, SceneParts.PlanetRadius, 0f));
			BuildNpc("NPC 2", 2, window, new Vector3(3f, SceneParts.PlanetRadius, 0f));

			// ------------------------------------------------ inventory
			BuildInventory();

			SceneParts.BuildTransitionManager();
		}

		// ---------------------------------------------------------------- NPCs

		private static void BuildNpc(string name, int npcId, NPCDialogWindow window, Vector3 position)
		{
			GameObject npc = SceneParts.Obj(name);
			npc.transform.position = position;
			npc.AddComponent<BoxCollider>();
			// the quest icon over the NPC; NpcCharacter shows it when a quest is left to give
			GameObject icon = SceneParts.Sprite("questIcon", npc, "quest_icon").gameObject;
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
			GameObject root = SceneParts.Obj("NPCDialogWindow");
			UILabel npcName = SceneParts.Label("labelNpcName", root, string.Empty);
			UISprite portrait = SceneParts.Sprite("spriteNpcPortrait", root, string.Empty);

			GameObject groupNpcDialog = SceneParts.Obj("groupNpcDialog", root);
			UILabel npcDialog = SceneParts.Label("labelNpcDialog", groupNpcDialog, string.Empty);
			groupNpcDialog.SetActive(false);

			GameObject groupQuestListing = SceneParts.Obj("groupQuestListing", root);
			GameObject grid = SceneParts.Obj("gridQuestList", groupQuestListing);
			for (int i = 1; i <= 3; i++)
			{
				GameObject row = SceneParts.Obj("questRow " + i, grid);
				row.AddComponent<UIButton>();
				DSPlaySound click = row.AddComponent<DSPlaySound>();
				click.trigger = DSPlaySound.Trigger.OnClick;
				row.AddComponent<UIQuestListItem>();
				SceneParts.Label("labelQuestTitle", row, string.Empty);
				SceneParts.Sprite("spriteQuestIcon", row, "quest_icon");
				SceneParts.Label("labelQuestStatus", row, string.Empty);
			}
			groupQuestListing.SetActive(false);

			GameObject groupQuestDetails = SceneParts.Obj("groupQuestDetails", root);
			UILabel title = SceneParts.Label("labelDetailTitle", groupQuestDetails, string.Empty);
			UILabel description = SceneParts.Label("labelDetailDescription", groupQuestDetails, string.Empty);
			UILabel rewards = SceneParts.Label("labelDetailRewards", groupQuestDetails, string.Empty);
			GameObject accept = SceneParts.ButtonWidget("btnAccept", groupQuestDetails, "Accept");
			GameObject decline = SceneParts.ButtonWidget("btnDecline", groupQuestDetails, "Decline");
			GameObject complete = SceneParts.ButtonWidget("btnComplete", groupQuestDetails, "Complete");
			GameObject abandon = SceneParts.ButtonWidget("btnAbandon", groupQuestDetails, "Abandon");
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
		/// inventory grid with its buttons "item slot 1" ... "item slot N" (UIInventoryGridScript
		/// fills them with the player's items).
		/// </summary>
		private static void BuildInventory()
		{
			GameObject infoWindow = SceneParts.Obj("InvInfoWindow");
			GlobalScript global = SceneParts.Obj("GlobalScript").AddComponent<GlobalScript>();
			global.InvInfoWindow = infoWindow;

			GameObject inventory = SceneParts.Obj("Inventory");
			EquipmentWindowHandler inventoryMain = inventory.AddComponent<EquipmentWindowHandler>();
			GameObject grid = SceneParts.Obj("gridInventory", inventory);
			UIInventoryGridScript inventoryGrid = grid.AddComponent<UIInventoryGridScript>();
			UIStatsScript stats = SceneParts.Obj("Stats", inventory).AddComponent<UIStatsScript>();

			for (int i = 1; i <= InventorySlots; i++)
			{
				GameObject slot = SceneParts.ButtonWidget("item slot " + i, grid, string.Empty);
				slot.AddComponent<UISprite>();
				slot.AddComponent<UIPlayTween>();
				slot.AddComponent<InvItemHandler>();
			}

			UILabel itemTitle = SceneParts.Label("labelItemTitle", infoWindow, string.Empty);
			UILabel itemDescription = SceneParts.Label("labelItemDescription", infoWindow, string.Empty);
			UISprite itemSprite = SceneParts.Sprite("spriteItem", infoWindow, string.Empty);
			GameObject attackGroup = SceneParts.Obj("groupAttack", infoWindow);
			UILabel damage = SceneParts.Label("labelDamage", attackGroup, string.Empty);
			GameObject defenseGroup = SceneParts.Obj("groupDefense", infoWindow);
			UILabel defense = SceneParts.Label("labelDefense", defenseGroup, string.Empty);
			GameObject equip = SceneParts.ButtonWidget("btnEquip", infoWindow, "EQUIP");
			GameObject destroy = SceneParts.ButtonWidget("btnDestroy", infoWindow, "DESTROY");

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
		}
	}
}
