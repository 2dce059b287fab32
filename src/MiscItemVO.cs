using UnityEngine;

/// <summary>
/// Misc item vo is the placeholder for all the drop misc items such as  Skill card pieces, equipment pieces, whatever is present on the items class constants.
/// </summary>
public class MiscItemVO {

	/// <summary>
	/// The identifier.
	/// </summary>
	public string id;
	/// <summary>
	/// The name.
	/// </summary>
	public string name;
	/// <summary>
	/// The description.
	/// </summary>
	public string description;
	/// <summary>
	/// The type refers to the type of drop item, this will help us on generalizations.
	/// </summary>
	public int type;
	
	/// <summary>
	/// This constructor leaves id, name and description null and type zero.
	/// </summary>
	public MiscItemVO(){}
	
	
	/// <summary>
	/// Values are stored as given, and type is not checked against any item constants.
	/// </summary>
	public MiscItemVO(string id, string name, string description, int type){
		this.id = id;
        this.name = name;
        this.description = description;
        this.type = type;
	}
}
