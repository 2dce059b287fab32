using System.Collections.Generic;
/// <summary>
/// Total control of the quests, quest list contains all quest in the game
/// Each quest is given a questID and a questName and description.
/// They also have a questList that contains their save quest progresses
/// </summary>
public class QuestContainer {

	/// <summary>
	/// NpcCharacter filters this list by npc_id, req_level and req_quest_id.
	/// </summary>
	public List<QuestVO> quest_list;
	
	/// <summary>
	/// Reward eg. Exp
	/// - reward type : int //item type (0 = exp, 1 = zeny, 2 = equipment, 3 = currency)
    // - reward title : string // For exp, currency (e.g. exp, zeny, gold, etc)
    // - reward qty : int //For exp and zeny, zeny is for currency (e.g. 1, 100, 50, 80, 200, etc)
    // - reward ID : int //this is for equipments. item ID. -1 if 
	/// </summary>
	//example quest
	public QuestContainer(){
		
		// Quest ids must stay unique, since progress, prerequisites and the dialog window match by
		// id alone. Arguments follow constructor order: quest 2 has monster 100, level 4 and
		// prerequisite quest 1.
		List<QuestVO> quest_list = new List<QuestVO>(2){
			//reward EXP
			//uses ItemManager.REWARD_???
			
			//quest 1
			new QuestVO(1, 1, "Death Comes From On High", "The Lich King commands you to use the Eye of Acherusto analyze the Scarlet Hold, New Avalon Forge, New Avalon Town Hall and the Chapel of the Crimson Flame." +
				"\n\nControl the Eye of Acherus by using the Eye of Acherus Control Mechanism." +
				"\n\n" + "[FFD100]New Avalon Forge Analyzed\nNew Avalon Town Hall Analyzed\nScarlet Hold Analyzed" + 
				"\nChapel of the Crimson Flame Analyzed", 100, 1, -1, 10000, 2, "Baby Wolves slain", new List<RewardVO>(1){new RewardVO( ItemManager.REWARD_EXP_T2, -1, 200)}),
			//quest 2
			new QuestVO(2, 1, "Pig Slaughter Part 2", "Slay 4 Baby Wolves and get a reward",100, 4, 1, 10000, 4, "Baby wolves slain", new List<RewardVO>(1){new RewardVO( ItemManager.REWARD_EXP_T1, -1, 40)}),
			
			//quest 3
			new QuestVO(3, 2, "Find the Dragon", "The dragon has been spotted on Area 8."
					+"\nSlay it and bring me its head.",102, 6, 2, 10000, 1, "Mini Dragon(s) head", new List<RewardVO>(1){new RewardVO( ItemManager.REWARD_EXP_T1, -1, 40), new RewardVO(ItemManager.REWARD_EXP_T2, -1, 100), new RewardVO(ItemManager.REWARD_EQUIPMENT, 2000, 1)})			
					
		};
		
		// The local list hides the field of the same name until this assignment.
		this.quest_list = quest_list;
	}
}
