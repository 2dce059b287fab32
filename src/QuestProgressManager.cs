using UnityEngine;
using System.IO;

/// <summary>
/// The hero's quest log: adds accepted quests, marks completed ones claimed and pays their rewards,
/// and saves the log to the selected slot's quest file.
/// </summary>
public class QuestProgressManager : MonoBehaviour
{
	public QuestProgressContainer qpc;
	
	private int saveSlot;
	
	void Awake()
	{
		saveSlot = CommonUtils.DoLoadSelectedSlot();
		qpc = QuestProgressContainer.Load(Path.Combine(Application.persistentDataPath, CommonUtils.getQuestProgressXmlFileBySaveSlotId(saveSlot)));
	}
	
	/// <summary>
	/// Listeners are added in Start, after the level-load cleanup of the Messenger.
	/// </summary>
	void Start()
	{
		Messenger.AddListener<QuestVO>(SevenConstants.eventQuestAddToQuestLog, onAddQuestToLog);
		Messenger.AddListener<QuestVO>(SevenConstants.eventQuestComplete, onQuestComplete);
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener<QuestVO>(SevenConstants.eventQuestAddToQuestLog, onAddQuestToLog);
		Messenger.RemoveListener<QuestVO>(SevenConstants.eventQuestComplete, onQuestComplete);
	}
	
	private QuestProgressVO getProgress(int questId)
	{
		for(int i = 0; i < qpc.questProgress.Count; i++)
		{
			if(qpc.questProgress[i].quest_id == questId)
			{
				return qpc.questProgress[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// A quest already in the log is not added twice.
	/// </summary>
	private void onAddQuestToLog(QuestVO quest)
	{
		if(getProgress(quest.id) != null)
		{
			return;
		}
		QuestProgressVO progress = new QuestProgressVO();
		progress.quest_id = quest.id;
		progress.req_qty = quest.req_qty;
		qpc.questProgress.Add(progress);
		SaveQuestProgress();
	}
	
	/// <summary>
	/// Only a completed, unclaimed quest pays out, so a reward is never paid twice.
	/// </summary>
	private void onQuestComplete(QuestVO quest)
	{
		QuestProgressVO progress = getProgress(quest.id);
		if(progress == null || !progress.is_completed || progress.isClaimedReward)
		{
			return;
		}
		progress.isClaimedReward = true;
		
		WarriorScript hero = GetComponent<WarriorScript>();
		if(hero != null && quest.rewards_list != null)
		{
			hero.getQuestReward(quest.rewards_list);
		}
		SaveQuestProgress();
		if(PlayerManager.use)
		{
			PlayerManager.use.SavePlayerData();
		}
	}
	
	public void SaveQuestProgress()
	{
		CommonUtils.SaveQuestProgress(qpc, Application.persistentDataPath, saveSlot);
	}
}
