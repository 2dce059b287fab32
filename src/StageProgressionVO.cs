using System.Collections.Generic;

/// <summary>
/// Contains the player's stage progression and the save slot id it was saved.
/// </summary>
public class StageProgressionVO {
	/// <summary>
	/// The save slot identifier.
	/// </summary>
	public int SaveSlotId;
	/// <summary>
	/// The stages that the player has cleared.
	/// </summary>
	public List<StageVO> Stages;
}
