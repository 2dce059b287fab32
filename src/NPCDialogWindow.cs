using UnityEngine;
using System.Collections.Generic;

//NPC DIALOG WINDOW =========================================================

/// <summary>
/// N P C dialog window.controls the NPC window , quest window and its details
/// </summary>
public class NPCDialogWindow : MonoBehaviour {
	
	/// <summary>
	/// The group npc dialog. the dialog that the NPC has chosen that are display randomly
	/// </summary>
	public Transform groupNpcDialog;
	/// <summary>
	/// The group quest details. each quest detail that clicked from the list of quest button is discluded here.
	/// </summary>
	public Transform groupQuestDetails;
	/// <summary>
	/// The group quest listing. the list of quest. this window is opened when npc has quests to give.
	/// </summary>
	public Transform groupQuestListing;
	
	/// <summary>
	/// The go sprite accept. accept button "Ok"
	/// </summary>
	public Transform goSpriteAccept;
	/// <summary>
	/// The go sprite decline. decline button "No"
	/// </summary>
	public Transform goSpriteDecline;
	/// <summary>
	/// The go sprite complete. the button for completing a quest "Complete"
	/// </summary>
	public Transform goSpriteComplete;
	/// <summary>
	/// The go sprite abandon. the abandon button in which the quest details is shown.
	/// </summary>
	public Transform goSpriteAbandon;
	
	/// <summary>
	/// The grid quest list.
	/// </summary>
	public Transform gridQuestList;
	/// <summary>
	/// The quest_list. the list of quests that the npc has to give
	/// </summary>
	List<QuestVO> quest_list;
	
	/// <summary>
	/// The lbl npc name. Npc Name
	/// </summary>
	public UILabel lblNpcName;
	/// <summary>
	/// The sprite NP c_portrait. portrait of the NPC defined on an array of sprite being loaded and displayed here
	/// </summary>
	public UISprite spriteNPCPortrait;
	/// <summary>
	/// The lbl npc dialog. The NPC dialog or chat.
	/// </summary>
	public UILabel lblNpcDialog;
	
	/// <summary>
	/// The lbl title. Quest Title
	/// </summary>
	public UILabel lblTitle;
	/// <summary>
	/// The lbl description. Quest description
	/// </summary>
	public UILabel lblDescription;
	/// <summary>
	/// The lbl rewards. Rewards.
	/// </summary>
	public UILabel lblRewards;
	
	/// <summary>
	/// The bg overlay. background overlay to disable the player when in NPC interaction
	/// </summary>
	public GameObject bgOverlay;
	
	/// <summary>
	/// This is the quest open in the details panel; accept and complete broadcast it and do nothing
	/// while it is null.
	/// </summary>
	private QuestVO questData;
	
	/// <summary>
	/// onNpcDialogLoadQuestInfo reads this without fetching it, so a list load must come first.
	/// </summary>
	private GameObject playerGO;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){}
	/// <summary>
	/// Ons the N P C dialog window load. trigger on Event OnNPCDialogWindowLoad
	/// </summary>
	/// <param name='quest_list'>
	/// Quest_list. the NPCs quest
	/// </param>
	/// <param name='npcData'>
	/// Npc data. need to get the NPCs name and dialog
	/// </param>
	public void onNPCDialogWindowLoad(List<QuestVO> quest_list, NpcVO npcData){
		
		// The player is looked up once here and the reference reused on later opens.
		if(playerGO == null){
			playerGO = PlayerManager.use.mPlayer;
		}
		
		QuestProgressManager qp = playerGO.GetComponent<QuestProgressManager>();
		
		// An NPC with no quests shows a random greeting instead of the list.
		if(quest_list.Count > 0){
			
			groupQuestListing.gameObject.SetActive(true);
			groupNpcDialog.gameObject.SetActive(false);
			// This keeps the caller's list rather than a copy, so the removals below also change
			// it for the caller.
			this.quest_list = quest_list;
			
			// This points to the same list object as quest_list; it is not a copy.
			List<QuestVO> quest_list_temp = this.quest_list;
			// Counts the rows filled so that surplus grid rows can be hidden.
			int count = 0;
			
			//check if any completed quest
			for(int i = 0; i < qp.qpc.questProgress.Count; i++){
				QuestProgressVO qp_temp = qp.qpc.questProgress[i];
				for(int j = 0; j < quest_list_temp.Count; j++){
					
					QuestVO q = quest_list[j];
					
					//remove from the list
					if( q.id == qp_temp.quest_id && qp_temp.isClaimedReward){
						// Quests whose reward was claimed are dropped, while completed but
						// unclaimed ones stay so they can be turned in.
						quest_list.Remove(q);
					}
				}
			}
		
			quest_list_temp = null;
			
			// If every quest has been claimed, fall back to the greeting.
			if(quest_list.Count > 0){
				// Grid rows are reused, one per quest, and the rest are hidden. For example, 5
				// rows and 2 quests fill rows 0 and 1 and hide rows 2 to 4.
				for(int i = 0; i < gridQuestList.childCount; i++){
				
					GameObject child = gridQuestList.GetChild(i).gameObject;
					
					if( count < quest_list.Count ){
						// Inside this branch i equals count, so row i shows quest i.
						QuestVO quest = quest_list[i];
						
						child.gameObject.SetActive(true);
						
						UIQuestListItem uiQLI = child.transform.GetComponent<UIQuestListItem>();
						// onNpcDialogLoadQuestInfo looks quests up by this id.
						uiQLI.uiQuestId = quest.id;
						
						// Child names must match these strings exactly; otherwise Find returns
						// null and the GetComponent calls below throw.
						Transform _labelQLName = child.transform.Find("labelQuestTitle");
						Transform _spriteQLIco = child.transform.Find("spriteQuestIcon");
						Transform _labelQStatus = child.transform.Find("labelQuestStatus");	
						
						UILabel lQLName = _labelQLName.GetComponent<UILabel>();
						UILabel lblQStatus = _labelQStatus.GetComponent<UILabel>();
						UISprite sQLIco = _spriteQLIco.GetComponent<UISprite>();
						
						// This resets first because rows are reused, so a quest with no progress
						// entry shows no status.
						lblQStatus.text = string.Empty;
						
						// Check if the quest is completed
						for(int j = 0; j < qp.qpc.questProgress.Count; j++){
							
							QuestProgressVO qpvo = qp.qpc.questProgress[j];
							
							if(quest.id == qpvo.quest_id){
								
								if(SevenDebug.DEBUG){ Debug.Log("STATUS: " + qpvo.isClaimedReward );}
								
								// A progress entry that is not yet complete means the quest was
								// accepted and is under way.
								if(qpvo.is_completed){
									lblQStatus.text = "[Completed]";
								}else{
									lblQStatus.text = "[In Progress]";
								}
							}
						}
						
						//We can Use the lbl questname for additional info for example a percentage on monsters killed
						lQLName.text = quest.name;
						count++;
					}else{
						child.gameObject.SetActive(false);
					}
				}
			}else{
				groupQuestListing.gameObject.SetActive(false);
				groupNpcDialog.gameObject.SetActive(true);
				// Random.Range(0, Length) with ints never returns Length; with an empty dialog it
				// returns 0, and index 0 is out of range.
				lblNpcDialog.text = npcData.dialog[ Random.Range(0, npcData.dialog.Length) ];
			}
		}else{
			groupQuestListing.gameObject.SetActive(false);
			groupNpcDialog.gameObject.SetActive(true);
			// This is the same random greeting, used when the NPC has no quests at all.
			lblNpcDialog.text = npcData.dialog[ Random.Range(0, npcData.dialog.Length) ];
		}
		
		// The name and portrait are set on every path, after the panel has been chosen.
		lblNpcName.text = npcData.name;
		spriteNPCPortrait.spriteName = npcData.sprite_name;
	}
	
	/// <summary>
	/// Ons the npc dialog load quest info. trigger on event OnQuestItemClick on UIQuestListItemManager
	/// </summary>
	/// <param name='questId'>
	/// Quest identifier. this is the id of the quest. this value is being sent from the UIQuestListItemManager
	/// </param>
	public void onNpcDialogLoadQuestInfo(int questId){
		// Cleared first so that an id not in the list leaves nothing to show or broadcast.
		questData = null;
		// quest_list is set only by onNPCDialogWindowLoad, which must run before any click.
		for(int i = 0; i < quest_list.Count; i++ ){
			
			QuestVO q = quest_list[i];
			
			if(q.id == questId ){
				questData = q;
				break;
			}
		}
		
		// An unknown id leaves every panel as it was.
		if(questData != null)
		{
			groupQuestDetails.gameObject.SetActive(true);
			groupQuestListing.gameObject.SetActive(false);
			groupNpcDialog.gameObject.SetActive(false);
			
			// Only a completed progress entry shows Complete; no entry or an unfinished one shows
			// accept and decline.
			bool isComplete = false;
			
			QuestProgressManager qp = playerGO.GetComponent<QuestProgressManager>();

			for(int i = 0; i < qp.qpc.questProgress.Count; i++){
				QuestProgressVO qpvo = qp.qpc.questProgress[i];
				
				if( questData.id == qpvo.quest_id && qpvo.is_completed ){
					isComplete = true;
					break;
				}
			}
			
			//show either complete button or accept or decline
			if(isComplete){
				goSpriteComplete.gameObject.SetActive(true);
				goSpriteAccept.gameObject.SetActive(false);
				goSpriteDecline.gameObject.SetActive(false);
			}else{
				goSpriteComplete.gameObject.SetActive(false);
				goSpriteAccept.gameObject.SetActive(true);
				goSpriteDecline.gameObject.SetActive(true);	
			}
			
			lblTitle.text = questData.name;
			lblDescription.text = questData.description;
			
			// For example, rewards EXP_T1 40, EXP_T2 100 and equipment 2000 x1 give "Reward(s): 40
			// EXP 100 EXP 1 <name> ".
			string rewardsList = "Reward(s): ";
			
			for(int i = 0; i < questData.rewards_list.Count; i++){

				// rewards_list must not be null, and types not listed below add nothing.
				switch(questData.rewards_list[i].item_type){
					// Both EXP tiers print the same text, so the tier is not shown.
					case ItemManager.REWARD_EXP_T1:
					rewardsList += questData.rewards_list[i].qty + " EXP ";
					break;
					case ItemManager.REWARD_EXP_T2:
					rewardsList += questData.rewards_list[i].qty + " EXP ";
					break;
					case ItemManager.REWARD_EQUIPMENT:
					
					// Equipment whose item_id is not found is left out of the text.
					Equipment ef = ItemManager.instance.getEquipmentByItemId(questData.rewards_list[i].item_id);
					
					if(ef != null){
						rewardsList += questData.rewards_list[i].qty + " " + ef.name + " ";
					}

					break;
				}	
			}
			
			lblRewards.text = rewardsList;
			
		}
	}
	
	/// <summary>
	/// Ons the confirm accept quest. accept button clicked , send a signal to player to add the quest on the log
	/// </summary>
	public void onConfirmAcceptQuest(){
		// This does nothing until a quest has been opened in the details panel.
		if(questData != null){
			Messenger.Broadcast<QuestVO>(SevenConstants.eventQuestAddToQuestLog, questData);
		}
	}
	
	/// <summary>
	/// Ons the complete quest. complete quest clicked
	/// </summary>
	public void onCompleteQuest(){
		// Listeners decide what completion does; this only broadcasts the opened quest.
		if(questData != null){
			Messenger.Broadcast<QuestVO>(SevenConstants.eventQuestComplete, questData);
		}
	}
	
	/// <summary>
	/// Ons the npc dialog details declined. Decline button clicked
	/// </summary>
	public void onNpcDialogDetailsDeclined(){
		// With an empty list, the details panel stays open.
		if(quest_list.Count > 0){
			groupQuestListing.gameObject.SetActive(true);
			groupNpcDialog.gameObject.SetActive(false);
			groupQuestDetails.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The click listener lives only while the window is enabled, so clicks are ignored while it is
	/// hidden.
	/// </summary>
	void OnEnable(){
		Messenger.AddListener<int>(SevenConstants.eventQuestItemClick, onNpcDialogLoadQuestInfo);
		
		if(bgOverlay != null){
			bgOverlay.SetActive(true);
		}
	}
	
	/// <summary>
	/// All three panels are hidden so the next open starts from whatever onNPCDialogWindowLoad
	/// picks.
	/// </summary>
	void OnDisable(){
		
		groupQuestDetails.gameObject.SetActive(false);
		groupQuestListing.gameObject.SetActive(false);
		groupNpcDialog.gameObject.SetActive(false);
		
		// This must use the same event name and <int> type as AddListener in OnEnable.
		Messenger.RemoveListener<int>(SevenConstants.eventQuestItemClick, onNpcDialogLoadQuestInfo);
		
		if(bgOverlay != null){
			bgOverlay.SetActive(false);
		}
	}
	
}
