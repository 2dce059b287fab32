/*
 * Holds a drop value and a rarity value for a dropped item.
 */
using UnityEngine;

public class DroppedItemVO{

	public int dropValue;
	public int rarityValue;
	
	public DroppedItemVO(){}
	
	public DroppedItemVO(int dropValue, int rarityValue){
		this.dropValue = dropValue;
		this.rarityValue = rarityValue;
	}
}
