/*
 * Runs one stage. It spawns monsters group by group from scene markers and counts down each
 * group's survivors to start the next group or end the stage, while tracking elapsed time and
 * collected drops. On stage end it rates the run at 1 to 3 stars and writes stars, unlocks and
 * completion to the level profile. It also reports achievements and a score, moves drops into
 * saved player data, and plays a slowed end sequence with counting labels. Game over and stage end
 * block each other through two flags, and a revive clears game over. A rewarded-ad callback
 * doubles the orb totals and saves the extra amount.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake; a later GameManager logs a warning and leaves this pointing at the
	/// first one.
	/// </summary>
	public static GameManager instance;
		
	public bool GODMODE = false;
	
	/// <summary>
	/// When true, Start spawns nothing and onCheckNextMonsterSpawn returns at once, so kills never
	/// advance groups or end the stage.
	/// </summary>
	public bool isTutorialLevel = false;	
	
	/// <summary>
	/// Orb totals for this level, raised only by SaveCollectedItems and doubled by the ad reward.
	/// They keep what a game-over save added, so after a revive the end sequence shows both saves
	/// together.
	/// </summary>
	private float weaponOrbCollected = 0.0f;
	private float armorOrbCollected = 0.0f;
	private float healthOrbCollected = 0.0f;
	
	public UILabel treasureAcquiredLabel;
	public UILabel weaponOrbCollectedLabel;
	public UILabel armorOrbCollectedLabel;
	public UILabel healthOrbCollectedLabel;

	public GameObject gameOverGroup;
	
	public GameObject itemDropParentPrefab;
	
	public GameObject deathPrefab;
	public GameObject deathPrefabTarget;
	
	public GameObject item_drop_armor;
	public GameObject item_drop_boots;
	public GameObject item_drop_cloak;
	public GameObject item_drop_weapon;
	public GameObject item_drop_rare_prefab;
	public GameObject item_drop_epic_prefab;
	public GameObject item_drop_mythical_prefab;
	public GameObject item_drop_legendary_prefab;
	public GameObject spawn_anim_prefab;
									  
	/// <summary>
	/// Per spawn group, how many spawned monsters are still alive. CreateStageMonsters adds one per
	/// marker on top of the inspector values and onCheckNextMonsterSpawn counts down. The length is
	/// the number of groups, and every marker's spawnGroup indexes into it.
	/// </summary>
	public int[] spawnGroupCount;
	
	/// <summary>
	/// Scene markers carrying MonsterSpawnData; each is destroyed once its monster has been
	/// spawned.
	/// </summary>
	public GameObject[] monsters;
	
	public bool isGamePaused = false;
	public bool isGameOver = false;
	
	/// <summary>
	/// Set once by onGameEnd; stops the timer and makes onGameOver and OnPlayerRevived do nothing.
	/// </summary>
	private bool hasGameEnded = false;
	
	public List<DropTreasureManager> treasureList = new List<DropTreasureManager>();
	
	/// <summary>
	/// Must be set per scene; Start throws while it is still -1.
	/// </summary>
	public int stageId = -1;
	
	/// <summary>
	/// Scaled seconds since the scene started, compared with gameTimeWinCondition for the time
	/// star.
	/// </summary>
	public float gameDuration = 0.0f;
	public int gameTimeWinCondition = 0;	
	/// <summary>
	/// Fraction of full hitpoints needed at the end for the health star; the default 1.0 asks for
	/// full health.
	/// </summary>
	public float gameHealthWinCondition = 1.0f;
	
	/// <summary>
	/// Switched on in order by onGameEnd, so it needs at least three entries for a 3-star rating.
	/// </summary>
	public GameObject[] stageClearStars;
	
	public FauxGravityAttractor[] m_Attractor;
	
	public Transform[] warpTarget;
	public Transform enemyResetPosition;
	
	/// <summary>
	/// Profile boolean set true on stage end when non-empty.
	/// </summary>
	public string actToUnlock;
	
	
	
	
	[Header("next level button reference")]
	public GameObject BtnNextLevel;
	
	private int saveSlot = 1;
	
	public AdAndRewardsManager adsManager;
	
	public GameObject UIDoubleReward;
	public GameObject UIDoubleRewardOverlay;
	
	public UILabel doubleAttackRuneLabel;
	public UILabel doubleDefenseRuneLabel;
	public UILabel doubleHealthRuneLabel;
	
	
	
	[Header("Unlock achievement upon completing level")]
	public bool HasLevelCompletionAchievement = false;
	public string AchievementId;
	
	/// <summary>
	/// Submitted as the leaderboard score on stage end.
	/// </summary>
	public int TotalDamageInLevel = 0;
	
	private SocialManager socialManager;
	
	void Awake() {
		if(instance)
		{
			Debug.LogWarning("Only one instance of the GameManager script in a scene is allowed");
			return;
		}
		instance = this;
	}
	
	void Start ()
	{
		if(stageId == -1)
		{
			throw new Exception("Stage ID not instantiated");
		}
		if(!isTutorialLevel)
		{
			// Only group 0 spawns here, after a 0.2 second scaled wait; later groups start from
			// onCheckNextMonsterSpawn.
			StartCoroutine(_CreateStageMonsters(0));
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if(BtnNextLevel != null && BtnNextLevel.activeSelf == false)
		{
			BtnNextLevel.SetActive(true);
		}
	}
	
	private IEnumerator InterpolateNumberValue ( float end, UILabel label ) {
	  float counter = 0;
		
	  // The rate makes the counter reach end in 0.6 scaled seconds: an end of 30 gives 50 per
	  // second, and at timeScale 0.8 that takes 0.75 real seconds. An end of zero or less skips
	  // the loop and only writes the final text.
	  float rate = end/0.6f;
	  while (counter < end)
	   {
		counter += Time.deltaTime * rate;
		label.text = "x"+((int)counter).ToString();
		yield return null;
	   }
	  // Writes the exact value, because the last step usually overshoots.
	  label.text = "x"+((int)end).ToString();
	}
	
	/// <summary>
	/// Counts the first number up, then the second, each over 0.6 scaled seconds, shown as old
	/// -&gt; new with a color tag before the second.
	/// </summary>
	private IEnumerator InterpolateNumberValue ( float end, float end2, UILabel label ) {
	  float counter = 0;
	  float counter2 = 0;
		
	  float rate = end/0.6f;
	  float rate2 = end2/0.6f;
	  while (counter < end)
	   {
		counter += Time.deltaTime * rate;
		label.text = "x"+((int)counter).ToString() + " -> [FF8000]" + ((int)counter2).ToString();
		yield return null;
	   }
	  while (counter2 < end2)
	   {
		counter2 += Time.deltaTime * rate2;
		label.text = "x"+((int)counter).ToString() + " -> [FF8000]" + ((int)counter2).ToString();
		yield return null;
	   }
	  label.text = "x"+((int)end).ToString() +" -> [FF8000]"+((int)end2).ToString();
	}
	
	public void ToggleGamePause()
	{
		// A timeScale of 0 also freezes gameDuration and every WaitForSeconds; the screen may
		// sleep only while paused.
		isGamePaused = !isGamePaused;
		if(isGamePaused == true)
		{
			Time.timeScale = 0;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
		else
		{
			Time.timeScale = 1;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}
	
	public void AddTreasureToList(DropTreasureManager treasure)
	{
		treasureList.Add(treasure);
		// The label shows how many drops are waiting to be saved.
		treasureAcquiredLabel.text = "x"+treasureList.Count.ToString();
	}
	
	void Update()
	{
		if(!hasGameEnded)
		{
			// Scaled time, so a pause adds nothing; game over does not stop the timer, only stage
			// end does.
			gameDuration += Time.deltaTime;
		}
	}
	
	private IEnumerator _CreateStageMonsters(int spawnGroupId)
	{
		yield return new WaitForSeconds(0.2f);
		CreateStageMonsters(spawnGroupId);
	}
	
	private void CreateStageMonsters(int groupToSpawn)
	{
		if(monsters.Length > 0)
		{
			// Counting runs once, before any marker is destroyed, so every group is counted.
			// Markers in groups 0, 0 and 1 with zeroed inspector counts give [2, 1].
			if(spawnGroupCount != null && spawnGroupCount.Length > 0)
			{
				for(int i = 0; i < monsters.Length; i++)
				{
					if(monsters[i] != null)
					{
						MonsterSpawnData m = monsters[i].GetComponent<MonsterSpawnData>();
						if(spawnGroupCount != null)
						{
							spawnGroupCount[m.spawnGroup]++;
						}
					}
				}
			}
			for(int i = 0; i < monsters.Length; i++)
			{
				if(monsters[i] != null)
				{
					MonsterSpawnData m = monsters[i].GetComponent<MonsterSpawnData>();
					if(m.spawnGroup == groupToSpawn)
					{
						// Reuses a free pooled object, otherwise instantiates a new one.
						GameObject clone = GenericObjectPooling.instance.getPooledObject(m.prefab);
						if(clone == null)
						{
							clone = Instantiate(m.prefab);
						}
						clone.transform.position = monsters[i].transform.position;
						clone.transform.rotation = monsters[i].transform.rotation;
						
						clone.transform.localScale = new Vector3(m.monsterScale, m.monsterScale, m.monsterScale);
						
						EnemyAI ai = clone.GetComponent<EnemyAI>();
						EnemyBossAI bossAi = clone.GetComponent<EnemyBossAI>();
						// A prefab with both AI components gets the same values on both; damage is
						// truncated, so 12.7 becomes 12.
						if(ai)
						{
							ai.totalHitpoints = m.hitPoints;
							ai.hitpoints = m.hitPoints;
							ai.base_damage = (int)m.damage;
							ai.treasureDropType = m.dropType;
							ai.quantity = m.dropQuantity;
						}
						if(bossAi)
						{
							bossAi.totalHitpoints = m.hitPoints;
							bossAi.hitpoints = m.hitPoints;
							bossAi.base_damage = (int)m.damage;
							bossAi.treasureDropType = m.dropType;
							bossAi.quantity = m.dropQuantity;
						}
						
						EnemySpawnData esd = clone.GetComponent<EnemySpawnData>();
						if(esd != null)
						{
							esd.isUpperHemishpere = m.isNorthHemi;
							esd.mGravityID = m.mGravityId;
							esd.spawnGroup = m.spawnGroup;
						}
						GameObject spawnFxClone = GenericObjectPooling.instance.getPooledObject(spawn_anim_prefab);
						spawnFxClone.transform.position = monsters[i].transform.position;
						spawnFxClone.transform.rotation = monsters[i].transform.rotation;
						
						spawnFxClone.SetActive(true);
						clone.SetActive(true);
						
						// Destroy takes effect after the frame, so the marker is gone for later
						// spawn passes and its monster is not spawned twice.
						Destroy(monsters[i]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Waits a random 0.2 to 0.5 scaled seconds, then activates one object and destroys the other.
	/// </summary>
	private IEnumerator delayedSpawn(GameObject toActivate, GameObject toDestroy)
	{
		float delayRandom = UnityEngine.Random.Range(0.2f, 0.5f);
		yield return new WaitForSeconds(delayRandom);
		toActivate.SetActive(true);
		Destroy(toDestroy);
	}
	
	/// <summary>
	/// Called with the group of each defeated monster. With three groups, group 1 reaching zero
	/// spawns group 2; group 2 reaching zero ends the stage, since 2 + 1 equals the length 3.
	/// </summary>
	public void onCheckNextMonsterSpawn(int spawnGroupId)
	{
		if(isTutorialLevel)
		{
			return;
		}
		if(spawnGroupCount != null && spawnGroupCount.Length > 0)
		{
			spawnGroupCount[spawnGroupId]--;
			if(spawnGroupCount[spawnGroupId] == 0)
			{
				if(spawnGroupId + 1 != spawnGroupCount.Length)
				{
					spawnNextBatch(spawnGroupId + 1);
				}
				else
				{
					onGameEnd();
				}
			}
		}
	}

	/// <summary>
	/// The same spawn steps as CreateStageMonsters without the counting, since the counts were
	/// already built when group 0 spawned.
	/// </summary>
	private void spawnNextBatch(int spawnGroupId)
	{
		if(monsters.Length > 0)
		{
			for(int i = 0; i < monsters.Length; i++)
			{
				if(monsters[i] != null)
				{
					MonsterSpawnData m = monsters[i].GetComponent<MonsterSpawnData>();
					if(m.spawnGroup == spawnGroupId)
					{
						GameObject clone = GenericObjectPooling.instance.getPooledObject(m.prefab);
						if(clone == null)
						{
							clone = Instantiate(m.prefab);
						}
						clone.transform.position = monsters[i].transform.position;
						clone.transform.rotation = monsters[i].transform.rotation;
						
						clone.transform.localScale = new Vector3(m.monsterScale, m.monsterScale, m.monsterScale);
						
						EnemyAI ai = clone.GetComponent<EnemyAI>();
						EnemyBossAI bossAi = clone.GetComponent<EnemyBossAI>();
						if(ai)
						{
							ai.totalHitpoints = m.hitPoints;
							ai.hitpoints = m.hitPoints;
							ai.base_damage = (int)m.damage;
							ai.treasureDropType = m.dropType;
							ai.quantity = m.dropQuantity;
						}
						if(bossAi)
						{
							bossAi.totalHitpoints = m.hitPoints;
							bossAi.hitpoints = m.hitPoints;
							bossAi.base_damage = (int)m.damage;
							bossAi.treasureDropType = m.dropType;
							bossAi.quantity = m.dropQuantity;
						}
						
						EnemySpawnData esd = clone.GetComponent<EnemySpawnData>();
						if(esd != null)
						{
							esd.isUpperHemishpere = m.isNorthHemi;
							esd.mGravityID = m.mGravityId;
							esd.spawnGroup = m.spawnGroup;
						}
						GameObject spawnFxClone = GenericObjectPooling.instance.getPooledObject(spawn_anim_prefab);
						spawnFxClone.transform.position = monsters[i].transform.position;
						spawnFxClone.transform.rotation = monsters[i].transform.rotation;
						
						spawnFxClone.SetActive(true);
						clone.SetActive(true);
						
						Destroy(monsters[i]);
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Ignored after stage end or when already over. Drops are saved before the panel shows, so
	/// what was collected so far reaches the player data.
	/// </summary>
	public void onGameOver()
	{
		if(hasGameEnded)
		{
			return;
		}
		if(isGameOver)
		{
			return;
		}
		else
		{
			isGameOver = true;
		}
		
		SaveCollectedItems();
		gameOverGroup.SetActive(true);
	}
	
	/// <summary>
	/// Clears game over so a later stage end is accepted; drops already saved stay saved, and new
	/// ones collect in the emptied list.
	/// </summary>
	public void OnPlayerRevived()
	{
		if(hasGameEnded)
		{
			return;
		}
		if(isGameOver)
		{
			isGameOver = false;
		}
		gameOverGroup.SetActive(false);
	}
	
	/// <summary>
	/// Runs at most once, and not while game over is set.
	/// </summary>
	private void onGameEnd()
	{
		if(isGameOver)
		{
			return;
		}
		if(hasGameEnded)
		{
			return;
		}
		else
		{
			hasGameEnded = true;
		}
		
		
		
		int totalRating = calculatePlaythroughRating();
	
		for (int i = 0; i < totalRating; i++) {
			stageClearStars[i].SetActive(true);
		}
		if(socialManager == null)
			socialManager = FindObjectOfType<SocialManager>();
		// Stars are only ever set true, so a weaker replay keeps stars earned earlier: a 3-star
		// run followed by a 1-star run leaves all three.
		switch(totalRating)
		{
			case 1: 
			MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_1", true);
			break;
			case 2: 
			MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_1", true);
			MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_2", true);
			break;
			case 3: 
			MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_1", true);
			MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_2", true);
			MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_3", true);
			if(socialManager)
				socialManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_3_PERFECT_RUNS");
			break;
		}
		
		// unlock the act
		if(actToUnlock != null && actToUnlock.Length > 0)
		{
			MadLevelManager.MadLevelProfile.SetProfileBoolean(actToUnlock, true);
		}
		
		// save leaderboards
		if(socialManager)
			socialManager.SubmitScore("YOUR_LEADERBOARD_ID_TOTAL_DAMAGE", TotalDamageInLevel);
					
		
		// Runs after this level's star flags are written, so they count toward the total.
		StarsRelatedAchievementsCheck();
		
		// Clean-up
		SaveCollectedItems();
		
		MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
		
		// Runs as a coroutine so the slowdown and delays play out over time.
		StartCoroutine(delayToEndGame());
		
	}
	
	private void StarsRelatedAchievementsCheck()
	{
		// Stars Achievement Check
		if(socialManager)
		{
			string[] allSavedLevelsInGroup = MadLevelManager.MadLevel.GetAllLevelNames(MadLevelManager.MadLevel.Type.Level, MadLevelManager.MadLevel.defaultGroupName);
			
			
			// total stars
			int totalStars = 0;
			
			for (int i = 0; i < allSavedLevelsInGroup.Length; i++) {
				
				// get saved level name
				string levelName = allSavedLevelsInGroup[i];
				
					// get number of stars acquired. 
					int starsPerLevel = LevelStarUtil.CountAcquiredStarsPerLevel(levelName);
				
					totalStars += starsPerLevel;
			}
			
			// Matches exact totals only: a sum of 30 unlocks its achievement, but 31 unlocks none.
			switch(totalStars)
			{
				case 15:
				socialManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_HALF_PRO");
				break;
				case 30:
				socialManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_STARS_PERFORMER");
				break;
				case 60:
				socialManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_PRO");
				break;
			}
		}
	}
	
	
	
	/// <summary>
	/// Moves list items into the orb totals and player data, then empties the list so a second call
	/// adds nothing more: the player data gets only what this call moves. A weapon drop adds its
	/// quantity to all three orb types.
	/// </summary>
	private void SaveCollectedItems()
	{
		float weaponOrbBefore = weaponOrbCollected, armorOrbBefore = armorOrbCollected, healthOrbBefore = healthOrbCollected;
		for(int i = 0; i < treasureList.Count; i++)
		{
			switch(treasureList[i].treasureType)
			{
				case DropTreasureManager.ItemType.WeaponOrb:
				weaponOrbCollected += treasureList[i].quantity;
				break;
				case DropTreasureManager.ItemType.DefenseOrb:
				armorOrbCollected += treasureList[i].quantity;
				break;
				case DropTreasureManager.ItemType.HealthOrb:
				healthOrbCollected += treasureList[i].quantity;
				break;
				// A weapon also adds its id to the owned weapons list.
				case DropTreasureManager.ItemType.Weapon:
				weaponOrbCollected += treasureList[i].quantity;
				healthOrbCollected += treasureList[i].quantity;
				armorOrbCollected += treasureList[i].quantity;
				PlayerManager.use.playerData.collected_weapons.Add(treasureList[i].weaponId);
				break;
			}			
		}
		
		// The cast drops any fraction of the gain, so a gain of 2.5 adds 2.
		PlayerManager.use.playerData.attackOrb += (int)(weaponOrbCollected - weaponOrbBefore);
		PlayerManager.use.playerData.defenseOrb += (int)(armorOrbCollected - armorOrbBefore);
		PlayerManager.use.playerData.healthOrb += (int)(healthOrbCollected - healthOrbBefore);
		
		PlayerManager.use.isPlayerDataDirty = true;
		PlayerManager.use.SavePlayerData();
		treasureList = new List<DropTreasureManager>();
	}
	
	/// <summary>
	/// Keeps the best rating per stage: a new entry takes the rating as given and an existing one
	/// only rises, so 3 then 2 stays 3.
	/// </summary>
	private void saveStageCompletionRating(int rating)
	{
		StageVO stageData = null;
		for(int i = 0; i < PlayerManager.use.mSevenPlayer.playerStageProgress.Count; i++)
		{
			if(stageId == PlayerManager.use.mSevenPlayer.playerStageProgress[i].stageId)
			{
				stageData = PlayerManager.use.mSevenPlayer.playerStageProgress[i];
				break;
			}
		}
		if(stageData == null)
		{
			stageData = new StageVO();
			stageData.stageId = instance.stageId;
			stageData.rating = rating;
			
			if(PlayerManager.use.mSevenPlayer.playerStageProgress == null)
			{
				PlayerManager.use.mSevenPlayer.playerStageProgress = new List<StageVO>();
			}
			PlayerManager.use.mSevenPlayer.playerStageProgress.Add(stageData);
		}
		else
		{
			if(rating > stageData.rating)
			{
				stageData.rating = rating;
			}
		}
		
		
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time: 0.5 at timeScale 0.4 lasts 1.25 real seconds and 1 at 0.8
	/// lasts 1.25 more. Meanwhile the camera moves in to distance 2 and back out to 8.
	/// </summary>
	IEnumerator delayToEndGame()
	{
		Time.timeScale = 0.4f;
		PlayerManager.use.mCamera._distance = 2;
		yield return new WaitForSeconds(0.5f);
		PlayerManager.use.mCamera._distance = 8;
		Time.timeScale = 0.8f;
		yield return new WaitForSeconds(1f);
		if(socialManager == null)
			socialManager = FindObjectOfType<SocialManager>();
		if(HasLevelCompletionAchievement && socialManager != null && AchievementId.Length > 0)
		{
			socialManager.UnlockAchievement(AchievementId);
		}
		
		// Plays every UIPlayTween on this same object.
		UIPlayTween[] stageClearAnims = GetComponents<UIPlayTween>();
		for (int i = 0; i < stageClearAnims.Length; i++) {
			stageClearAnims[i].Play(true);
		}
		
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		yield return new WaitForSeconds(0.4f);
		// Each nonzero total is counted up on its label and added to its three collection
		// achievements.
		if(weaponOrbCollected > 0 )
		{
			StartCoroutine(InterpolateNumberValue (weaponOrbCollected, weaponOrbCollectedLabel));
			if(socialManager)
			{
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_2000_ATTACK_RUNES",weaponOrbCollected);
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_6000_ATTACK_RUNES",weaponOrbCollected);
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_30000_ATTACK_RUNES",weaponOrbCollected);
			}
		}
		if(armorOrbCollected > 0)
		{
			StartCoroutine(InterpolateNumberValue (armorOrbCollected, armorOrbCollectedLabel));
			if(socialManager)
			{
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_2000_DEFENSE_RUNES",armorOrbCollected);
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_6000_DEFENSE_RUNES",armorOrbCollected);
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_30000_DEFENSE_RUNES",armorOrbCollected);
			}
		}
		if(healthOrbCollected > 0)
		{
			StartCoroutine(InterpolateNumberValue (healthOrbCollected, healthOrbCollectedLabel));
			if(socialManager)
			{
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_2000_HEALTH_RUNES",healthOrbCollected);
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_6000_HEALTH_RUNES",healthOrbCollected);
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_30000_HEALTH_RUNES",healthOrbCollected);
			}
		}
	}
	
	private int calculatePlaythroughRating()
	{
		// Starts at one star for finishing and adds one per condition met. The float casts avoid
		// integer division, where 80/100 would be 0. At 80 of 100 hitpoints the ratio 0.8 is below
		// 1.0, so no health star; finishing in 95 seconds against a 120-second limit adds the time
		// star, giving 2.
		int totalRating = 1;
		WarriorScript player = PlayerManager.use.mPlayer.GetComponent<WarriorScript>();
		float percentage = (float)player.hitpoints / (float)player.totalhitpoints;
		if(percentage >= gameHealthWinCondition)
		{
			totalRating++;
		}
		
		if(gameDuration <= gameTimeWinCondition)
		{
			totalRating++;
		}
		return totalRating;
	}
	
	/// <summary>
	/// Subscribes only while enabled and unsubscribes on disable, so a disabled manager gets no ad
	/// callbacks; adsManager must be assigned before enabling.
	/// </summary>
	void OnEnable()
	{
		if(adsManager)
		adsManager.onDoubleRewardAdComplete += onDoubleRewardAdComplete;
	}
	
	void OnDisable()
	{
		if(adsManager)
		adsManager.onDoubleRewardAdComplete -= onDoubleRewardAdComplete;
	}
	
	/// <summary>
	/// SaveCollectedItems already saved the original totals, so only the pre-doubling amount is
	/// added here. With 50 attack orbs saved, the total shows 100 and 50 more are added, giving 100
	/// in all; achievements get the original amount again.
	/// </summary>
	void onDoubleRewardAdComplete()
	{
		UIDoubleReward.SetActive(true);
		UIDoubleRewardOverlay.SetActive(true);
		
		
		float possibleAttackSave = weaponOrbCollected;
		float possibleDefenseSave = armorOrbCollected;
		float possibleHealthSave = healthOrbCollected;
		
		if(weaponOrbCollected > 0 )
		{
			weaponOrbCollected *= 2;
			StartCoroutine(InterpolateNumberValue (possibleAttackSave, weaponOrbCollected, doubleAttackRuneLabel));
			if(socialManager)
			{
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_2000_ATTACK_RUNES",possibleAttackSave);
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_6000_ATTACK_RUNES",possibleAttackSave);
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_30000_ATTACK_RUNES",possibleAttackSave);
			}
		}
		if(armorOrbCollected > 0)
		{
			armorOrbCollected *= 2;
			StartCoroutine(InterpolateNumberValue (possibleDefenseSave, armorOrbCollected, doubleDefenseRuneLabel));
			if(socialManager)
			{
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_2000_DEFENSE_RUNES",possibleDefenseSave);
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_6000_DEFENSE_RUNES",possibleDefenseSave);
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_30000_DEFENSE_RUNES",possibleDefenseSave);
			}
		}
		if(healthOrbCollected > 0)
		{
			healthOrbCollected *= 2;
			StartCoroutine(InterpolateNumberValue (possibleHealthSave, healthOrbCollected, doubleHealthRuneLabel));
			if(socialManager)
			{
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_2000_HEALTH_RUNES",possibleHealthSave);
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_6000_HEALTH_RUNES",possibleHealthSave);
				socialManager.IncrementAchievement("YOUR_ACHIEVEMENT_ID_COLLECT_30000_HEALTH_RUNES",possibleHealthSave);
			}
		}
		
		// The end-screen labels jump straight to the doubled totals, while the animated counts run
		// on the separate double-reward labels.
		weaponOrbCollectedLabel.text = "x"+((int)weaponOrbCollected).ToString();
		armorOrbCollectedLabel.text = "x"+((int)armorOrbCollected).ToString();
		healthOrbCollectedLabel.text = "x"+((int)healthOrbCollected).ToString();
		
		
		PlayerManager.use.playerData.attackOrb += (int)possibleAttackSave;
		PlayerManager.use.playerData.defenseOrb += (int)possibleDefenseSave;
		PlayerManager.use.playerData.healthOrb += (int)possibleHealthSave;
		
		PlayerManager.use.isPlayerDataDirty = true;
		PlayerManager.use.SavePlayerData();
	}
}
