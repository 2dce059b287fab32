using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Quest V.
/// This Class Represents a Quest
/// Example:
/// Kill 4 Baby Wolves
/// Slay the dragon and bring me its head.
/// </summary>
public class QuestVO  {

	public int id; // <~~ id of a quest
	public int npc_id; // <~~ id of the quest giver
	public string name; // <~~ quest name (NOT IN USE)
	public string description; // <~~ quest description
	public int req_level; // required level
	public int monster_id; // what monster to kill
	/// <summary>
	/// A value of -1 means no prerequisite; NpcCharacter checks for that value.
	/// </summary>
	public int req_quest_id; // if there are some requirement such as finish a quest to be able to get this quest
	public int quest_item_id; // if there are some requirement to bring an npc a certain item
	public int req_qty; // quantity of items required
	public string questReqPrefix; // description of quest requirements
	public List<RewardVO> rewards_list; // list of items rewarded when completing the quest
	
	/// <summary>
	/// rewards_list stays null, and the dialog window loops over it when showing rewards.
	/// </summary>
	public QuestVO (){}
	
	/// <summary>
	/// Parameter order differs from field order: monster_id comes before req_level.
	/// </summary>
	public QuestVO(int id, int npc_id, string name, string description,int monster_id, int req_level, int req_quest_id, int quest_item_id, int req_qty, string questReqPrefix, List<RewardVO> rewards_list){
		this.id = id;
        this.npc_id = npc_id; 
        this.name = name;
        this.description = description;
        this.monster_id = monster_id;
        this.req_level = req_level;
        this.req_quest_id = req_quest_id;
        this.quest_item_id = quest_item_id;
        this.req_qty = req_qty;
        this.questReqPrefix = questReqPrefix;
        this.rewards_list = rewards_list;
	}
}
