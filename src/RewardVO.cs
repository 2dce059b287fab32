/// <summary>
/// Reward which will be the reward per quest.
/// </summary>
public class RewardVO  {
	
	/// <summary>
	/// The type of the item. choose from ItemManager constant values.
	/// </summary>
	public int item_type;
	/// <summary>
	/// The item identifier.
	/// </summary>
	public int item_id;
	/// <summary>
	/// The qty.
	/// </summary>
	public int qty;
	
	/// <summary>
	/// This constructor leaves item_type, item_id and qty at zero.
	/// </summary>
	public RewardVO(){}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="RewardVO"/> class.
	/// </summary>
	/// <param name='item_type'>
	/// Item_type.
	/// </param>
	/// <param name='item_id'>
	/// Item_id. Set to -1 if its an EXP item.
	/// </param>
	/// <param name='qty'>
	/// Qty. if its an equipment , set to 1, dont put more than one because it will duplicate the item.
	/// </param>
	public RewardVO(int item_type, int item_id, int qty){
		// The dialog window matches item_type against the ItemManager reward constants; any other
		// type adds no reward text.
		this.item_type = item_type;
		this.item_id = item_id;
		this.qty = qty;
	}
}
