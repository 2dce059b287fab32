using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The inventory grid: fills its item buttons, in order, with the player's items; the buttons left
/// over are hidden.
/// </summary>
public class UIInventoryGridScript : MonoBehaviour
{
	/// <summary>
	/// Runs after PlayerManager has loaded the player in its Awake.
	/// </summary>
	void Start()
	{
		List<Equipment> items = PlayerManager.use.mSevenPlayer.playerItems;
		InvItemHandler[] itemButtons = GetComponentsInChildren<InvItemHandler>(true);
		for(int i = 0; i < itemButtons.Length; i++)
		{
			if(i < items.Count)
			{
				// invId is the item's index in playerItems, as InvInfoWIndow compares it.
				items[i].invId = i;
				itemButtons[i].equipment = items[i];
				itemButtons[i].GetComponent<UISprite>().spriteName = items[i].spriteName;
				itemButtons[i].transform.FindChild("Label").GetComponent<UILabel>().text = items[i].name;
			}
			else
			{
				itemButtons[i].gameObject.SetActive(false);
			}
		}
	}
}
