// Stand-in for Dialoguer: one text phase of a dialogue as read from the game's dialogue data.
internal class DialoguerPhase
{
	public string text;

	/// <summary>Answer labels, or null.</summary>
	public string[] choices;

	/// <summary>Index of the phase each answer leads to.</summary>
	public int[] targets;

	/// <summary>Index of the phase after this one when it has no answers.</summary>
	public int next;
}
