using UnityEngine;

//contains all kind of drop like none and enhance.
public class ItemDropVO
{
	/// <summary>
	/// The drop chance. 
	/// it has a value of 0, 20, 50, 80, 100. None, small, medium, large and all.
	/// </summary>
	public int dropchance;
	/// <summary>
	/// The item category only to display on appropriate section.
	/// </summary>
	public int itemCategory;
	/// <summary>
	/// The type of the item, e.g. helmet, top, etcj
	/// </summary>
	public int itemType;
	/// <summary>
	/// The item identifier.
	/// </summary>
	public int itemId;
	/// <summary>
	/// The name of the sprite.
	/// </summary>
	public string spriteName;
	
	/// <summary>
	/// This constructor leaves spriteName null and every number at zero.
	/// </summary>
	public ItemDropVO(){}
	
    /// <summary>
    /// Values are stored as given; nothing here limits dropchance to the listed steps.
    /// </summary>
    public ItemDropVO(int dropchance, int itemCategory, int itemType, int itemId, string spriteName)
    {	
		this.dropchance = dropchance;
		this.itemCategory = itemCategory;
		this.itemType = itemType;
		this.itemId = itemId;
		this.spriteName = spriteName;
    }
}
