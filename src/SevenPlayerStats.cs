using System;

/// <summary>
/// Seven player stats summary class. this contains all the player stats and skills such as level, exp , current hit points
/// </summary>
[Serializable]
public class SevenPlayerStats {
	
	/// <summary>
	/// The player name.
	/// </summary>
	public string playerName;
	/// <summary>
	/// The (0)male / 1(female) player gender.
	/// </summary>
	public int PLAYER_GENDER;
	/// <summary>
	/// The player damage.
	/// </summary>
	public int PLAYER_DAMAGE;
	/// <summary>
	/// The job Apolyton 0, Anubis 1, Hera 2, Morana 3
	/// </summary>
	public int JOB_ID;
	/// <summary>
	/// STR
	/// </summary>
	public int STAT_STR;
	/// <summary>
	/// VIT
	/// </summary>
	public int STAT_VIT;
	/// <summary>
	/// DEX
	/// </summary>
	public int STAT_DEX;
	/// <summary>
	/// INT
	/// </summary>
	public int STAT_INT;
	/// <summary>
	/// LUK
	/// </summary>
	public int STAT_LUK;
	
	/// <summary>
	/// The player DEF / Defense
	/// </summary>
	public int PLAYER_DEF;
	/// <summary>
	/// The attack speed.
	/// </summary>
	public int ATTACK_SPEED;
	/// <summary>
	/// The skill bonus damage.
	/// </summary>
	public int SKILL_BONUS_DAMAGE;
	/// <summary>
	/// The skill bonus cooldown.
	/// </summary>
	public int SKILL_BONUS_COOLDOWN;
	
	// hit/ blc/ dodge / lucky, CRIT
	
	public int HIT_RATING;
	/// <summary>
	/// These ratings are plain ints that start at zero, and nothing here bounds them.
	/// </summary>
	public int BLOCK_RATING;
	public int DODGE_RATING;
	public int LUCKY_DODGE_RATING;
	public int CRIT_RATING;
	
	/// <summary>
	/// EXP
	/// </summary>
	public int EXP;	
	/// <summary>
	/// The player level. NpcCharacter compares it against each quest's req_level to decide which
	/// quests to offer.
	/// </summary>
	public int playerLevel;
	/// <summary>
	/// Players Hit points
	/// </summary>
	public int playerHitPoints;
}
