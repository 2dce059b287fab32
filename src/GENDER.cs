/// <summary>
/// Values stored in SevenPlayerStats.PLAYER_GENDER.
/// </summary>
public enum GENDER
{
	MALE = 0,
	FEMALE = 1
}
