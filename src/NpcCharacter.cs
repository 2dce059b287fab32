using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Npc character. this class contains the npc and has events fired to listen to Event "OnNPCInit" to initialize the quest data to the npc
/// fires local event on player when clicking the npc _name = OnNPCClicked
/// </summary>
public class NpcCharacter : MonoBehaviour {

	/// <summary>
	/// The npc identifier.  npc id
	/// </summary>
	public int npc_id;
	/// <summary>
	/// The quest ico go. the npc quest icon
	/// </summary>
	public GameObject quest_ico_go;
	/// <summary>
	/// The dialog window. NPC Dialog window
	/// </summary>
	public NPCDialogWindow dialogWindow;
	
	/// <summary>
	/// The npc_quest_list. list of npc quests
	/// </summary>
	List<QuestVO> npc_quest_list;
	/// <summary>
	/// The player stats.
	/// </summary>
	SevenPlayerStats playerStats;
	
	/// <summary>
	/// The quest progress.
	/// </summary>
	List<QuestProgressVO> questProgress;
	
	/// <summary>
	/// The npc dialog data.
	/// </summary>
	NpcVO npcDialogData;
	
	bool isDown;
	
	/// <summary>
	/// playerGO and playerStats are set only in initNPC, which must run before any press.
	/// </summary>
	private GameObject playerGO;
	
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable(){
		// initNPC runs only while the NPC is enabled; a disabled NPC misses eventInitNPC and keeps
		// its old data.
		Messenger.AddListener<SevenPlayerStats>(SevenConstants.eventInitNPC, initNPC);
		if(SevenDebug.DEBUG){ Debug.Log("Has enabled listener for npc: " + this.gameObject.name );}
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable(){
		Messenger.RemoveListener<SevenPlayerStats>(SevenConstants.eventInitNPC, initNPC);
	}
	
	/// <summary>
	/// Ons the press. Fired when mouse/finger is pressed on the npc, local event fired on player
	/// </summary>
	/// <param name='isDown'>
	/// Is down.
	/// </param>
	void OnPress(bool isDown){
		this.isDown = isDown;
		// Only the press down acts. Quests are rebuilt on each open so that level and progress
		// changes show up.
		if(isDown){
			
			getQuestAssignedToNPC();
			dialogWindow.onNPCDialogWindowLoad(this.npc_quest_list, npcDialogData);
		}
	}
	
	/// <summary>
	/// This does the same as a press down and can be called directly.
	/// </summary>
	public void ShowDialogWindow(){
		getQuestAssignedToNPC();
		dialogWindow.onNPCDialogWindowLoad(this.npc_quest_list, npcDialogData);
	}
	
	/// <summary>
	/// Initializes the N P C.
	/// Trigger by the player Class by NPCManager friend class on stage transition.
	/// </summary>
	/// <param name='playerStats'>
	/// Player stats.  sent from player class
	/// </param>
	void initNPC(SevenPlayerStats playerStats){
		
		// Kept so that later presses gate quests on this level.
		this.playerStats = playerStats;
		
		if(playerGO == null){
			playerGO = PlayerManager.use.mPlayer;
		}
		
		// Quests are built before the icon check, which filters that same list.
		getQuestAssignedToNPC();
		getDialogAssignedToNPC();
		
		if( npcDialogData != null && SevenDebug.DEBUG){
		Debug.Log(npcDialogData.name);
		}
		
		// The icon shows only if a quest remains after the claimed ones are removed.
		quest_ico_go.SetActive(checkIfHasQuestToGive());
	}
	
	/// <summary>
	/// Gets the dialog assigned to NPC. Sets the npc dialog value depending on the npc id.
	/// </summary>
	void getDialogAssignedToNPC(){
		// A new container is made on each call, so npc_list is rebuilt each time.
		NPCDialogContainer npcDialogContainer = new NPCDialogContainer();
		List<NpcVO> npc_temp_list = npcDialogContainer.npc_list;
		for(int i = 0; i < npc_temp_list.Count; i++){
			NpcVO npc_temp = npc_temp_list[i];
			// An unknown npc_id leaves npcDialogData null, yet the dialog window reads its name
			// and lines.
			if(npc_temp.id == this.npc_id){
				npcDialogData = npc_temp;
				break;
			}
		}
	}
	
	/// <summary>
	/// Gets the quest assigned to N P c.
	/// </summary>
	void getQuestAssignedToNPC(){
		// Fresh QuestVO objects come with each call, so removals by the dialog window do not carry
		// over.
		QuestContainer quest_container = new QuestContainer();
		
		QuestProgressManager qp = playerGO.GetComponent<QuestProgressManager>();
		
		questProgress = qp.qpc.questProgress;
		
		// Rebuilt from scratch on every call.
		npc_quest_list = new List<QuestVO>();
		int _level = this.playerStats.playerLevel;
		for(int i = 0 ; i < quest_container.quest_list.Count; i++){
			
			QuestVO quest_temp = quest_container.quest_list[i];
			
			if( quest_temp.npc_id == this.npc_id){
				
				// A value of -1 means no prerequisite. Otherwise the prerequisite's reward must be
				// claimed and the level met; for example, quest 2 needs quest 1 claimed and level
				// 4.
				if(quest_temp.req_quest_id != -1){
					for(int j = 0; j < questProgress.Count; j++){
						QuestProgressVO qp_temp = questProgress[j];
						if( quest_temp.req_quest_id == qp_temp.quest_id && qp_temp.isClaimedReward && _level >= quest_temp.req_level){
							npc_quest_list.Add(quest_temp);
						}
					}
				}else{

					// This is a level gate only; quest 1, with req_level 1, shows from level 1.
					if(_level >= quest_temp.req_level){
						
						bool hasUnclaimedProgress = false;

						//check the progress
						for(int j = 0; j < questProgress.Count; j++){
							
							// An unclaimed progress entry means accepted or done but not yet
							// turned in, so the quest is listed.
							if(quest_temp.id == questProgress[j].quest_id && !questProgress[j].isClaimedReward){
								hasUnclaimedProgress = true;
								npc_quest_list.Add(quest_temp);
							}
							
						}
						
						
						// With no unclaimed entry the quest is also listed so it can be accepted;
						// a claimed one is removed later by checkIfHasQuestToGive or the dialog
						// window.
						if(!hasUnclaimedProgress){	npc_quest_list.Add(quest_temp);	}
						
						
					}
				}
				
			}
		}
	}
	/// <summary>
	/// Checks if has quest to give. sets the indicator to show the quest. 
	/// Returns TRUE if there is quest to give, returns FALSE if all quest has been completed.
	/// </summary>
	/// <returns>
	/// The if has quest to give.
	/// </returns>
	bool checkIfHasQuestToGive(){
		
		// An empty list means no icon, and progress is not consulted.
		if(npc_quest_list.Count > 0){
			int _level = this.playerStats.playerLevel;
			
			// This points to the same list object as npc_quest_list; it is not a copy.
			List<QuestVO> quest_list_temp = npc_quest_list;
			
			//check if any completed quest
			for(int i = 0; i < questProgress.Count; i++){
				QuestProgressVO qp_temp = questProgress[i];
				for(int j = 0; j < quest_list_temp.Count; j++){
					
					QuestVO q = quest_list_temp[j];
					
					//remove from the list
					if( q.id == qp_temp.quest_id && qp_temp.isClaimedReward){
						// A claimed reward means the quest no longer counts as one to give.
						npc_quest_list.Remove(q);
					}

				}
			}
			
			quest_list_temp = null;
			
			if(SevenDebug.DEBUG){Debug.Log("Check if has quest to give: " + npc_quest_list.Count );}
			if(npc_quest_list.Count > 0){
				return true;
			}
			
		} 
		
		return false;
	}
	
}
