/*
 * Fills the item info window for one inventory entry and handles its equip and destroy buttons.
 * OnInvItemLoad stores the equipment and its grid object, then sets the button caption, a stats
 * text, the description, the sprite and a rarity colour. OnItemEquip and OnItemDestroy later act
 * on that stored entry, so an item must be loaded first.
 */
using UnityEngine;
using URandom;

public class InvInfoWIndow : MonoBehaviour {
	public GameObject positiveBtn;
	public GameObject negativeBtn;
	public EquipmentWindowHandler UiInventoryBGMain;
	public UIInventoryGridScript UiInventoryGrid;
	public UIStatsScript UIStats;
	public UILabel infoWindowTitle;
	public UILabel infoWindowDescription;
	public UISprite infoWindowSprite;
	public UILabel uilDamage;
	public UILabel uilDefense;
	private GameObject parentItem;
	private Equipment equipment;
	public GameObject attackLblGroup;
	public GameObject  defenseLblGroup;
	ShuffleBagCollection<float> thebag;
	UnityRandom urand = new UnityRandom ();

	public void OnInvItemLoad(Equipment equipment, GameObject parent){
		this.equipment = equipment;
		this.parentItem = parent;
		// The positive button's child named "Label" carries the EQUIP/UNEQUIP caption, which
		// OnItemEquip also rewrites.
		UILabel posBtnLabel = positiveBtn.transform.FindChild ("Label").GetComponent<UILabel> ();
		if (this.equipment.isEquiped) {
			posBtnLabel.text = "UNEQUIP";
		} else {
			posBtnLabel.text = "EQUIP";
		}
		// A weapon shows the damage panel; every other type shows the defense panel.
		if(equipment.equipment_type.Equals((int)EQUIPMENT_TYPE.WEAPON)){
			attackLblGroup.SetActive (true);
			defenseLblGroup.SetActive (false);
			// Names follow the bonus_stats index order, and only positive values are listed; e.g.
			// bonus_stats [0,3,0,0,0,0,0] adds the line "VIT: 3" under the damage range.
			string[] labelNames = new string[] {
				"STR",
				"VIT",
				"DEX",
				"INT",
				"LUK",
				"Crit",
				"Hit"
			};
			string labelFormatter = string.Empty;
			labelFormatter += "Damage: " + equipment.min_damage + " - " + equipment.max_damage + "\n";
			if (equipment.bonus_stats != null) {
				for (int i = 0; i < equipment.bonus_stats.Length; i++) {
					if (equipment.bonus_stats [i] > 0) {
						labelFormatter += labelNames [i] + ": " + equipment.bonus_stats [i] + "\n";
					}
				}
			}
			uilDamage.text = labelFormatter;
		} else {
			attackLblGroup.SetActive (false);
			defenseLblGroup.SetActive (true);
			// Indexed like defense_bonus_attributes, so index 0 is Block.
			string[] labelNames = new string[] {
				"Block",
				"MS",
				"Dodge"
			};
			string labelFormatter = string.Empty;
			labelFormatter += "Defense: " + equipment.defense + "\n";
			if (equipment.defense_bonus_attributes != null) {
				for (int i = 0; i < equipment.defense_bonus_attributes.Length; i++) {
					if (equipment.defense_bonus_attributes [i] > 0) {
						labelFormatter += labelNames [i] + ": " + equipment.defense_bonus_attributes [i] + "\n";
					}
				}
			}
			uilDefense.text = labelFormatter;
		}
		infoWindowDescription.text = equipment.description;
		infoWindowSprite.spriteName = equipment.spriteName;
		Color itemColor = Color.white;
		// Rarity 2 to 5 picks a colour; 1 and any other value stay white.
		switch (equipment.rarity) {
		case 2:
			itemColor = Color.blue;
			break;
		case 3:
			itemColor = Color.yellow;
			break;
		case 4:
			itemColor = Color.cyan;
			break;
		case 5:
			itemColor = Color.magenta;
			break;
		default:
			itemColor = Color.white;
			break;
		}
		infoWindowTitle.text = equipment.name;
		infoWindowTitle.color = itemColor;
		infoWindowSprite.color = itemColor;
	}

	public void OnItemEquip(){
		// Flips the state, then clears it on other items of the same type, so at most one item per
		// type stays equipped.
		equipment.isEquiped = !equipment.isEquiped;
		updateEquipStateOnSimilarItem ();
		positiveBtn.transform.FindChild ("Label").GetComponent<UILabel> ().text = equipment.isEquiped ? "UNEQUIP" : "EQUIP";
	}

	private void updateEquipStateOnSimilarItem(){
		Equipment tempEquipment;
		for (int i = 0; i < PlayerManager.use.mSevenPlayer.playerItems.Count; i++) {
			tempEquipment = PlayerManager.use.mSevenPlayer.playerItems [i];
			if (tempEquipment.equipment_type == equipment.equipment_type) {
				// Skips the stored item by comparing the list index with invId, so invId has to
				// match its position in playerItems.
				if (i != this.equipment.invId) {
					tempEquipment.isEquiped = false;
					PlayerManager.use.mSevenPlayer.playerItems [i] = tempEquipment;
				}
			}
		}
	}

	public void OnItemDestroy(){
		// Equipped items cannot be destroyed, and the grid object is hidden rather than destroyed.
		if(!equipment.isEquiped){
			PlayerManager.use.mSevenPlayer.playerItems.Remove (equipment);
			parentItem.SetActive (false);
		}
	}
}
