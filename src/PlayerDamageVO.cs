using System.Collections;
using UnityEngine;

/// <summary>
/// Player damage V.
/// this contains the player damage data that will be sent to the enemy.
/// contains the enemy class, damage data, and miss hit or block data
/// </summary>
public class PlayerDamageVO {

	/// <summary>
	/// The enemy object.
	/// </summary>
	public GameObject target;
	
	/// <summary>
	/// The array data. contains the damage, if its a hit , miss or block. damage[0] = damage, damage[1] = int value if hit, miss orblock.
	/// </summary>
	public System.Collections.ArrayList damageData;
	
	
	public PlayerDamageVO(){}
	
	
	/// <summary>
	/// damageData is an untyped ArrayList, so readers cast index 0 as damage and index 1 as the
	/// hit, miss or block value.
	/// </summary>
	public PlayerDamageVO(GameObject target, System.Collections.ArrayList damageData){
		this.target = target;
		this.damageData = damageData;
	}
}
