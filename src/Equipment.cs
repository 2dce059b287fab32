using System;

/// <summary>
/// One equipment item: the fields of ItemManager's item table JSON, plus invId, the item's index in
/// SevenPlayer.playerItems.
/// </summary>
[Serializable]
public class Equipment
{
	public int id;
	public string name;
	public string description;
	public string spriteName;
	/// <summary>
	/// One of the EQUIPMENT_TYPE codes, e.g. 1005 for a weapon.
	/// </summary>
	public int equipment_type;
	/// <summary>
	/// 1 (common, white) to 5 (magenta).
	/// </summary>
	public int rarity;
	public int min_damage;
	public int max_damage;
	/// <summary>
	/// STR, VIT, DEX, INT, LUK, Crit, Hit.
	/// </summary>
	public int[] bonus_stats;
	public int defense;
	/// <summary>
	/// Block, MS, Dodge.
	/// </summary>
	public int[] defense_bonus_attributes;
	public bool isEquiped;
	public int invId;
}
