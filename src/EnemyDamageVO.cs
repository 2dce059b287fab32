using UnityEngine;

/// <summary>
/// Enemy damage vo.
/// This class contains the monster damage going to the player
/// contains the damaged player, damage data, if its a hit or block or miss.
/// </summary>
public class EnemyDamageVO  {

	/// <summary>
	/// The target.
	/// </summary>
	public GameObject target;
	/// <summary>
	/// The data of the damage
	/// </summary>
	public int[] damageData;
	
	/// <summary>
	/// This constructor leaves target and damageData null.
	/// </summary>
	public EnemyDamageVO(){}
	
	
	/// <summary>
	/// The array is stored by reference, so later changes to it show here.
	/// </summary>
	public EnemyDamageVO(GameObject target, int[] damageData){
		this.target = target;
		this.damageData = damageData;
	}
}
