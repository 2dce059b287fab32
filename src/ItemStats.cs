/*
 * Holds a damage range and five stat values, all filled by one constructor.
 */
using UnityEngine;

/// <summary>
/// The Item Stats
/// </summary>
public class ItemStats {

	public int min_dmg;
	public int max_dmg;
	public int STR;
	public int VIT;
	public int DEX;
	public int INT;
	public int LUK;
	
	/// <summary>
	/// Values are stored as given, without checks.
	/// </summary>
	public ItemStats(int min_dmg, int max_dmg, int STR, int VIT, int DEX, int INT, int LUK){
		this.min_dmg = min_dmg;
		this.max_dmg = max_dmg;
		this.STR = STR;
		this.VIT = VIT;
		this.DEX = DEX;
		this.INT = INT;
		this.LUK = LUK;
	}
}
