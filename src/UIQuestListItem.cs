using UnityEngine;

/// <summary>
/// A row of the NPC dialog window's quest list; clicking it opens that quest's details.
/// </summary>
public class UIQuestListItem : MonoBehaviour
{
	public int uiQuestId;
	
	void OnClick()
	{
		Messenger.Broadcast<int>(SevenConstants.eventQuestItemClick, uiQuestId);
	}
}
