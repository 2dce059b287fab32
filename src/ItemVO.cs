using UnityEngine;

/// <summary>
/// Item record with a string id; rarity and type use the codes listed on the constructor.
/// </summary>
public class ItemVO {

	public string id;
	public string name;
	public string description;
	public int lvlrequired;
	public int rarity;
	public int type;
	
	public int min_dmg;
	public int max_dmg;
	public int STR;
	public int VIT;
	public int DEX;
	public int INT;
	public int LUK;
	
	public bool isPickedUp;
	
	/// <summary>
	/// Strings stay null and numbers zero, so rarity 0 (common) and type 0 (equipment).
	/// </summary>
	public ItemVO(){}
	/// <summary>
	/// Initializes a new instance of the <see cref="ItemVO"/> class.
	/// </summary>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	/// <param name='name'>
	/// Name.
	/// </param>
	/// <param name='description'>
	/// Description.
	/// </param>
	/// <param name='lvlrequired'>
	/// Lvlrequired.
	/// </param>
	/// <param name='rarity'>
	/// Rarity: 0 common, 1 good, 2 rare, 3 epic, 4 legend
	/// </param>
	/// <param name='type'>
	/// Type: 0 equipment, 1 recovery, 2 consumable, 3 misc
	/// </param>
	/// <param name='min_dmg'>
	/// Minimum damage.
	/// </param>
	/// <param name='max_dmg'>
	/// Max dmg.
	/// </param>
	/// <param name='STR'>
	/// STR.
	/// </param>
	/// <param name='VIT'>
	/// VIT.
	/// </param>
	/// <param name='DEX'>
	/// DEX.
	/// </param>
	/// <param name='INT'>
	/// INT.
	/// </param>
	/// <param name='LUK'>
	/// LUK.
	/// </param>
	/// <param name='isPickedUp'>
	/// Is picked up.
	/// </param>
	public ItemVO(string id, string name, string description, int lvlrequired, int rarity, int type, int min_dmg, int max_dmg, int STR, int VIT, int DEX, int INT, int LUK, bool isPickedUp){
		// The seven ints after type are min_dmg, max_dmg, STR, VIT, DEX, INT, LUK, in that order.
		this.id = id;
        this.name = name;
        this.description = description;
        this.lvlrequired = lvlrequired;
        this.rarity = rarity;
        this.type = type;
        this.min_dmg = min_dmg;
        this.max_dmg = max_dmg;
        this.STR = STR;
        this.VIT = VIT;
        this.DEX = DEX;
        this.INT = INT;
        this.LUK = LUK;
        this.isPickedUp = isPickedUp;
	}
}
