using UnityEngine;

/// <summary>
/// Monster spawn data. the monster data assigned on spawner
/// Public fields are set on the spawner; only monsterScale starts at something other than its
/// default, at 1.
/// </summary>
public class MonsterSpawnData : MonoBehaviour {
	
	
	/// <summary>
	/// Values follow declaration order: NORMAL 0, MINIBOSS 1, BOSS 2.
	/// </summary>
	public enum MonsterType
	{
		NORMAL,
		MINIBOSS,
		BOSS
	}
	
	/// <summary>
	/// The monster prefab.
	/// </summary>
	public GameObject prefab;
	/// <summary>
	/// The hit points / health of the monster.
	/// </summary>
	public float hitPoints;
	/// <summary>
	/// The damage of the monster
	/// </summary>
	public float damage;
	/// <summary>
	/// The type of the drop.
	/// </summary>
	public DropTreasureManager.ItemType dropType;
	/// <summary>
	/// The quantity to drop.
	/// </summary>
	public int dropQuantity;
	/// <summary>
	/// if monster persistent on the stage, or respawn again
	/// </summary>
	public bool persistent;
	/// <summary>
	/// Monster scaling on the area.
	/// </summary>
	public float monsterScale = 1f;
	
	public bool isNorthHemi;

	public int mGravityId;
	public int spawnGroup;

	public GameObject spawnReferenceGO;
	
	// Use this for initialization
	void Start () {
	
	}
}
