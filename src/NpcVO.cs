/*
 * Holds an NPC's id, name, portrait sprite and dialog lines.
 */
using UnityEngine;

public class NpcVO  {

	public int id;
	public string name;
	public string sprite_name;
	/// <summary>
	/// NPCDialogWindow picks one entry at random, so this array must not be empty.
	/// </summary>
	public string[] dialog;
	
	public NpcVO(){}
	
	public NpcVO(int id, string name, string sprite_name, string[] dialog){
		this.id = id;
		this.name = name;
		this.sprite_name = sprite_name;
		this.dialog = dialog;
	}
}
