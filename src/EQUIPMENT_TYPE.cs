/// <summary>
/// Codes stored in Equipment.equipment_type.
/// </summary>
public enum EQUIPMENT_TYPE
{
	HELMET = 1001,
	ARMOR = 1002,
	BOOTS = 1003,
	SHIELD = 1004,
	WEAPON = 1005
}
