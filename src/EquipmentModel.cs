using UnityEngine;

/// <summary>
/// This Class represent the whole equipment of the player.
/// </summary>
public class EquipmentModel {
	/// <summary>
	/// The identifier.
	/// </summary>
	public int id;
	/// <summary>
	/// The name.
	/// </summary>
	public string Name;
	/// <summary>
	/// This is the Avatar Folder Name
	/// </summary>
	public string resourceName;
	
	
	/// <summary>
	/// All fields keep their defaults: id 0, Name and resourceName null.
	/// </summary>
	public EquipmentModel(){}
}
