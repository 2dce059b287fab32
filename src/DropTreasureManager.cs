using UnityEngine;

/// <summary>
/// A treasure token dropped by an enemy; GameManager banks it into the player's orbs at the end of
/// the stage.
/// </summary>
public class DropTreasureManager : MonoBehaviour
{
	/// <summary>
	/// Serialised as ints in the inspector, so the order must stay.
	/// </summary>
	public enum ItemType
	{
		WeaponOrb,
		DefenseOrb,
		HealthOrb,
		Weapon
	}
	
	public ItemType treasureType;
	public int quantity;
	/// <summary>
	/// Weapon id added to collected_weapons for a Weapon drop.
	/// </summary>
	public int weaponId = -1;
}
