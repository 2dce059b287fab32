using System.Xml.Serialization;

public class QuestProgressVO  {
	
	/// <summary>
	/// XmlSerializer writes this as the attribute "quest_id", so stored data must use that name.
	/// </summary>
	[ XmlAttribute("quest_id") ]
	public int quest_id; // <~~ Id of the quest in quest container
	public bool is_completed; // <~~ If the player has completed the quest
	public int req_qty; // <~~ the required quantity
	public int collected_qty; // <~~quanty of collected item
	public bool isClaimedReward; // <~~if the player has claimed his reward after completing the quest
}
