using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Every list here starts null, so callers must create one before adding entries.
/// </summary>
[Serializable]
/// <summary>
/// This is a player summary class/serializable class that contains all the player information and would be saved on xml file using filehelper class
/// </summary>
public class SevenPlayer {
	
	/// <summary>
	/// This names the save slot the data belongs to, as StageProgressionVO also does.
	/// </summary>
	public int saveSlotId;
	
	/// <summary>
	/// This variable contains player stats such as the level, vit, str, dex, agi
	/// </summary>
	public SevenPlayerStats playerStats;
	/// <summary>
	/// This variable contains all player Items such as Equipment, Weapons, Consumables, Healing Items, Skill Cards and its quantity.
	/// </summary>
	public List<Equipment> playerItems;
	/// <summary>
	/// This variable contains all the stages that the player has cleared. 
	/// </summary>
	public List<StageVO> playerStageProgress;
	/// <summary>
	/// This variable contains all the player's Quest Progress.
	/// </summary>
	public List<QuestProgressVO> playerQuestProgress;
	/// <summary>
	/// The player's equipped skills.
	/// </summary>
	public int[] playerEquippedSkills;
}
