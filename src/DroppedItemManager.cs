using UnityEngine;

/// <summary>
/// An equipment drop lying on the planet; ItemDropTrigger calls DestroyMeNow when the hero's hit
/// box touches it.
/// </summary>
public class DroppedItemManager : MonoBehaviour
{
	public int itemType;
	
	public void DestroyMeNow(Transform t)
	{
		Destroy(gameObject);
	}
}
