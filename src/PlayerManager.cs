using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Scene-wide player hub: loads the save, spawns the hero and holds the references the hero, the
/// enemies and the UI share. Economy changes set isPlayerDataDirty and call SavePlayerData.
/// </summary>
public class PlayerManager : MonoBehaviour
{
	public static PlayerManager use;
	
	public GameObject heroPrefab;
	/// <summary>
	/// Where the hero appears; this object's own position when not set.
	/// </summary>
	public Transform spawnPoint;
	
	public SevenCamera mCamera;
	/// <summary>
	/// The hero's HP bar.
	/// </summary>
	public UI2DSprite uis;
	public GameObject shockwavePrefab;
	public GameObject shockwaveTarget;
	/// <summary>
	/// Screen overlay faded in and out by PlayTransition.
	/// </summary>
	public TweenAlpha transitionOverlay;
	
	/// <summary>
	/// The hero GameObject; WarriorScript.Start sets it again to itself.
	/// </summary>
	public GameObject mPlayer;
	public PlayerModel playerData;
	public SevenPlayer mSevenPlayer;
	public bool isPlayerDataDirty;
	/// <summary>
	/// 1 while the hero faces left, 0 while it faces right.
	/// </summary>
	public int playerFaceDirection;
	
	private int saveSlot;
	
	void Awake()
	{
		if(use)
		{
			Debug.LogWarning("Only one instance of the PlayerManager script in a scene is allowed");
			return;
		}
		use = this;
		
		saveSlot = CommonUtils.DoLoadSelectedSlot();
		LoadPlayerData();
		LoadSevenPlayer();
		
		// The hero is spawned here so that it exists, with its player data, before any Start runs.
		if(heroPrefab != null)
		{
			Transform at = spawnPoint != null ? spawnPoint : transform;
			mPlayer = Instantiate(heroPrefab, at.position, at.rotation) as GameObject;
		}
	}
	
	void Start()
	{
		StartCoroutine(_initNPCs());
	}
	
	/// <summary>
	/// The NPCs wait for the player's stats; they are sent once every Start has run.
	/// </summary>
	private IEnumerator _initNPCs()
	{
		yield return null;
		Messenger.Broadcast<SevenPlayerStats>(SevenConstants.eventInitNPC, mSevenPlayer.playerStats);
	}
	
	/// <summary>
	/// Reads the PlayerModel that HomeManager saves; without a save the player starts as a new game
	/// does.
	/// </summary>
	private void LoadPlayerData()
	{
		playerData = null;
		if(ES2.Exists("_889arsvent32trl.dat?tag=" + SevenConstants.playerSaveKey))
		{
			string data = ES2.Load<string>("_889arsvent32trl.dat?tag=" + SevenConstants.playerSaveKey);
			if(data != null && data.Length > 0)
			{
				playerData = JsonConvert.DeserializeObject<PlayerModel>(CommonUtils.Decrypt(data));
			}
		}
		
		if(playerData == null)
		{
			playerData = new PlayerModel();
			playerData.weaponLevel = 1;
			playerData.healthLevel = 1;
			playerData.armorLevel = 1;
			playerData.attackOrb = 100;
			playerData.collected_weapons = new List<int>();
			playerData.collected_weapons.Add(0);
			playerData.equipped_weapon = 0;
			playerData.energy = SevenConstants.MAX_ENERGY_ALLOWED;
			playerData.runes = 5;
			playerData.healthPotion = 2;
		}
		if(playerData.collected_weapons == null)
		{
			playerData.collected_weapons = new List<int>();
		}
	}
	
	private string getSevenPlayerPath()
	{
		return Path.Combine(Application.persistentDataPath, CommonUtils.getPlayerSaveDataBySaveSlotId(saveSlot));
	}
	
	/// <summary>
	/// Reads the slot's player file, or makes a level 1 hero with the starting stats.
	/// </summary>
	private void LoadSevenPlayer()
	{
		string data = CommonUtils.loadPlayerData(getSevenPlayerPath());
		mSevenPlayer = data != null ? JsonConvert.DeserializeObject<SevenPlayer>(data) : null;
		
		if(mSevenPlayer == null)
		{
			mSevenPlayer = new SevenPlayer();
			mSevenPlayer.saveSlotId = saveSlot;
		}
		if(mSevenPlayer.playerStats == null)
		{
			Dictionary<string, int> heroProfile = new Dictionary<string, int>();
			CommonUtils.createNewPlayer(heroProfile);
			SevenPlayerStats stats = new SevenPlayerStats();
			stats.playerName = "Hero";
			stats.PLAYER_GENDER = CommonUtils.getGenderByBool(true);
			stats.STAT_STR = heroProfile["str"];
			stats.STAT_VIT = heroProfile["vit"];
			stats.STAT_DEX = heroProfile["dex"];
			stats.STAT_INT = heroProfile["int"];
			stats.STAT_LUK = heroProfile["luk"];
			stats.EXP = heroProfile["exp"];
			stats.playerLevel = heroProfile["level"];
			mSevenPlayer.playerStats = CommonUtils.getCalculatedPlayerStats(stats);
		}
		if(mSevenPlayer.playerItems == null) mSevenPlayer.playerItems = new List<Equipment>();
		if(mSevenPlayer.playerStageProgress == null) mSevenPlayer.playerStageProgress = new List<StageVO>();
		if(mSevenPlayer.playerQuestProgress == null) mSevenPlayer.playerQuestProgress = new List<QuestProgressVO>();
	}
	
	/// <summary>
	/// Writes playerData the way HomeManager does (JSON, encrypted, ES2) and the player summary to
	/// the slot's player file.
	/// </summary>
	public void SavePlayerData()
	{
		string encryptedData = CommonUtils.Encrypt(JsonConvert.SerializeObject(playerData));
		ES2.Save(encryptedData, "_889arsvent32trl.dat?tag=" + SevenConstants.playerSaveKey);
		CommonUtils.savePlayerData(JsonConvert.SerializeObject(mSevenPlayer), getSevenPlayerPath());
		isPlayerDataDirty = false;
	}
	
	/// <summary>
	/// Fades the screen to black and back for a warp; the hero moves 0.2 s after the call.
	/// </summary>
	public void PlayTransition()
	{
		if(transitionOverlay != null)
		{
			StopCoroutine("_playTransition");
			StartCoroutine("_playTransition");
		}
	}
	
	private IEnumerator _playTransition()
	{
		transitionOverlay.gameObject.SetActive(true);
		transitionOverlay.ResetToBeginning();
		transitionOverlay.PlayForward();
		yield return new WaitForSeconds(transitionOverlay.duration + 0.2f);
		transitionOverlay.PlayReverse();
	}
}
