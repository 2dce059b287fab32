/// <summary>
/// Stage V.
/// Stage value object
/// </summary>
public class StageVO  {
	
	/// <summary>
	/// The stage identifier.
	/// </summary>
	public int stageId;
	/// <summary>
	/// The rating.
	/// </summary>
	public int rating;
	/// <summary>
	/// The rating hard mode.
	/// </summary>
	public int ratingHardMode;
}
