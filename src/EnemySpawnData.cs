using UnityEngine;

/// <summary>
/// Spawn data GameManager writes on each spawned enemy from its MonsterSpawnData.
/// </summary>
public class EnemySpawnData : MonoBehaviour
{
	public bool isUpperHemishpere = true;
	public int mGravityID;
	/// <summary>
	/// Reported back to GameManager.onCheckNextMonsterSpawn when the enemy dies.
	/// </summary>
	public int spawnGroup;
}
