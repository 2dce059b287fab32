using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// There is no constructor, so counters start at zero and collected_weapons starts null.
/// equipped_weapon indexes collected_weapons and must stay below its Count.
/// </summary>
public class PlayerModel {
	
	/// <summary>
	/// Weapon Level 
	/// </summary>
	public int weaponLevel;
	/// <summary>
	/// Health Level 
	/// </summary>
	public int healthLevel;
	/// <summary>
	/// Armor Level
	/// </summary>
	public int armorLevel;
	/// <summary>
	///  Attack orb = 0
	/// </summary>
	public int attackOrb;
	/// <summary>
	/// Defense Orb = 0
	/// </summary>
	public int defenseOrb;
	/// <summary>
	/// Health orb == 0
	/// </summary>
	public int healthOrb;
	/// <summary>
	/// The collected_weapons.
	/// </summary>
	public List<int> collected_weapons;
	
	/// <summary>
	/// The index of the equipped weapon from the collected weapons.
	/// <remarks>Note: Equip Weapon is only 1</remarks>
	/// </summary>
	public int equipped_weapon;
	
	/// <summary>
	/// The energy , which act as Currency for the weapon
	/// </summary>
	public int energy;
	/// <summary>
	/// The health potion.
	/// </summary>
	public int healthPotion;
	/// <summary>
	/// The runes, this acts as the main currency of the game to buy weapons
	/// <remarks>Runes represent the 7 year old constellation spell symbols/runes to unleash magic spell. except that this one used by the dragon sword/warrior. A kind of a cross but looks like an x.</remarks>
	/// </summary>
	public int runes;
	/// <summary>
	/// This is only a flag, and nothing in this class sets it.
	/// </summary>
	public bool hasPurchasedOnce;
}
