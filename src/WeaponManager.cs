using UnityEngine;

/// <summary>
/// Mounts the hero's equipped weapon model (weaponPrefabs indexed by weapon id) and tells
/// listeners its trail look.
/// </summary>
public class WeaponManager : MonoBehaviour
{
	public delegate void WeaponMounted(WeaponAttributes weaponAttributes);
	public event WeaponMounted onWeaponMounted;
	
	public GameObject[] weaponPrefabs;
	/// <summary>
	/// Parent of the weapon model; this object when not set.
	/// </summary>
	public Transform weaponHolder;
	
	private GameObject mountedWeapon;
	
	void Start()
	{
		// The equipped weapon is an index into the collected weapon ids; the starting sword is id 0.
		int weaponId = 0;
		if(PlayerManager.use && PlayerManager.use.playerData != null)
		{
			PlayerModel playerData = PlayerManager.use.playerData;
			if(playerData.collected_weapons != null && playerData.equipped_weapon >= 0 && playerData.equipped_weapon < playerData.collected_weapons.Count)
			{
				weaponId = playerData.collected_weapons[playerData.equipped_weapon];
			}
		}
		MountWeapon(weaponId);
	}
	
	/// <summary>
	/// Replaces the mounted model; an id without a prefab leaves the current one.
	/// </summary>
	public void MountWeapon(int weaponId)
	{
		if(weaponPrefabs == null || weaponId < 0 || weaponId >= weaponPrefabs.Length || weaponPrefabs[weaponId] == null)
		{
			return;
		}
		
		if(mountedWeapon != null)
		{
			Destroy(mountedWeapon);
		}
		
		Transform holder = weaponHolder != null ? weaponHolder : transform;
		mountedWeapon = Instantiate(weaponPrefabs[weaponId], holder.position, holder.rotation) as GameObject;
		mountedWeapon.transform.parent = holder;
		
		WeaponAttributes weaponAttributes = mountedWeapon.GetComponent<WeaponAttributes>();
		if(weaponAttributes != null && onWeaponMounted != null)
		{
			onWeaponMounted(weaponAttributes);
		}
	}
}
