/*
 * Singleton holding the equipment catalogue, which Start parses from an embedded JSON array of
 * four starting items. getEquipmentByItemId looks entries up by id. It relies on Start having run,
 * since equipment_table stays null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using Newtonsoft.Json;

public class ItemManager: MonoBehaviour {
	public static ItemManager instance;
	public const int REWARD_EQUIPMENT = 9997, REWARD_EXP_T1 = 9998, REWARD_EXP_T2 = 9996;
	public List<Equipment> equipment_table;
	/// <summary>
	/// Each id is unique, here 0, 100, 200 and 300. Every entry has seven bonus_stats and three
	/// defense_bonus_attributes, matching the label lists in the info window.
	/// </summary>
	private string sItemTable = "[{\"min_damage\":5,\"max_damage\":10,\"rarity\":1,\"equipment_type\":1005,\"isEquiped\":false,\"LevelRequired\":0,\"bonus_stats\":[0,0,0,0,0,0,0],\"defense\":0,\"defense_bonus_attributes\":[0,0,0],\"id\":0,\"name\":\"Wooden Sword\",\"description\":\"Sword made of wood, study but not so realiable starting weapon.\",\"type\":1,\"spriteName\":\"sword\",\"listArrayID\":0,\"isPickedUp\":false},{\"min_damage\":0,\"max_damage\":0,\"rarity\":1,\"equipment_type\":1001,\"isEquiped\":false,\"LevelRequired\":0,\"bonus_stats\":[0,0,0,0,0,0,0],\"defense\":2,\"defense_bonus_attributes\":[0,0,0],\"id\":100,\"name\":\"Leather Helmet\",\"description\":\"Helmet made of fine leather, perfect for your new adventure.\",\"type\":1,\"spriteName\":\"helmet\",\"listArrayID\":0,\"isPickedUp\":false},{\"min_damage\":0,\"max_damage\":0,\"rarity\":1,\"equipment_type\":1002,\"isEquiped\":false,\"LevelRequired\":0,\"bonus_stats\":[0,0,0,0,0,0,0],\"defense\":3,\"defense_bonus_attributes\":[0,0,0],\"id\":200,\"name\":\"Leather Armor\",\"description\":\"Armor crafted from the finest leather in the land.\",\"type\":1,\"spriteName\":\"chest\",\"listArrayID\":0,\"isPickedUp\":false},{\"min_damage\":0,\"max_damage\":0,\"rarity\":1,\"equipment_type\":1003,\"isEquiped\":false,\"LevelRequired\":0,\"bonus_stats\":[0,0,0,0,0,0,0],\"defense\":1,\"defense_bonus_attributes\":[0,0,0],\"id\":300,\"name\":\"Leather Boots\",\"description\":\"Groovy leather boots, perfect for an adventure.\",\"type\":1,\"spriteName\":\"boots\",\"listArrayID\":0,\"isPickedUp\":false}]";

	void Awake(){
	   // A second ItemManager only logs a warning and keeps running, and instance stays pointing
	   // at the first one.
	   if(instance){
         Debug.LogWarning("Only one instance of the ItemManager script in a scene is allowed");
		 return;
	  }
	  instance = this;
	}
	// Use this for initialization
	void Start () {
		equipment_table = JsonConvert.DeserializeObject<List<Equipment>> (sItemTable);
	}

	/// <summary>
	/// Linear search by id that returns the catalogue's own object, so changes the caller makes
	/// show in later lookups; e.g. id 100 gives the Leather Helmet and id 50 returns null.
	/// </summary>
	public Equipment getEquipmentByItemId(int itemId){
		for (int i = 0; i < equipment_table.Count; i++) {
			if (equipment_table[i].id.Equals(itemId)) {
				return equipment_table[i];
			}
		}
		return null;
	}
}
