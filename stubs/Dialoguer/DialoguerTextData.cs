// Stand-in for Dialoguer: DialoguerTextData, what one text phase of a dialogue shows.
public struct DialoguerTextData
{
	/// <summary>The phase's text.</summary>
	public readonly string text;

	/// <summary>Labels of the answers to pick from, or null when the phase only continues.</summary>
	public readonly string[] choices;

	public DialoguerTextData(string text, string[] choices)
	{
		this.text = text;
		this.choices = choices;
	}
}
