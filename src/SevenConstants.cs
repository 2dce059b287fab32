/// <summary>
/// Game-wide constants: Messenger event names, PlayerPrefs keys, the save tag, scene names and the
/// upgrade tables read by WarriorScript.
/// </summary>
public static class SevenConstants
{
	// Messenger events; each name must differ from the others, since the payload types differ.
	public const string eventPlayerRevive = "eventPlayerRevive";
	public const string eventPlayerGetExp = "eventPlayerGetExp";
	public const string eventPlayerTakeDmg = "eventPlayerTakeDmg";
	public const string eventEnemyTakeDmg = "eventEnemyTakeDmg";
	public const string eventQuestMonsterDeath = "eventQuestMonsterDeath";
	public const string eventInitNPC = "eventInitNPC";
	public const string eventQuestItemClick = "eventQuestItemClick";
	public const string eventQuestAddToQuestLog = "eventQuestAddToQuestLog";
	public const string eventQuestComplete = "eventQuestComplete";
	
	// PlayerPrefs keys, kept by HomeManager across a new game.
	public const string SETTING_GRAPHIC_QUALITY_TOGGLE = "setting_graphic_quality_toggle";
	public const string SETTING_AUDIO_TOGGLE = "setting_audio_toggle";
	
	/// <summary>
	/// ES2 tag of the encrypted PlayerModel in "_889arsvent32trl.dat"; plain, so it fits the
	/// query-string syntax of the identifier.
	/// </summary>
	public const string playerSaveKey = "playermodel";
	
	public const int MAX_ENERGY_ALLOWED = 15;
	
	public const string MAP_TOWN = "Town";
	
	/// <summary>
	/// The states EnemyAI.animationControl and EnemyBossAI.animationControl take.
	/// </summary>
	public enum MonsterAnimState
	{
		IDLE = 100,
		MOVE = 101,
		ATTACK = 102,
		DEATH = 103
	}
	
	// Indexed by level - 1. Level L is the stat 4 + L put through CommonUtils.getCalculatedPlayerStats:
	// damage str * 2, defense vit * 0.30 and hp vit * 20, each rounded up; level 1 (stat 5) gives
	// 10, 2 and 100.
	public static readonly int[] DamageByLevelTable = {10, 12, 14, 16, 18, 20, 22, 24, 26, 28};
	public static readonly int[] DefenseByLevelTable = {2, 2, 3, 3, 3, 3, 4, 4, 4, 5};
	public static readonly int[] HealthByLevelTable = {100, 120, 140, 160, 180, 200, 220, 240, 260, 280};
}
