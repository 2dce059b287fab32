// Stand-in for Dialoguer: DialoguerEvents, the events a running dialogue raises.
public class DialoguerEvents
{
	public delegate void StartedHandler();
	public delegate void EndedHandler();
	public delegate void TextPhaseHandler(DialoguerTextData data);

	/// <summary>Raised when a dialogue starts, before its first text phase.</summary>
	public event StartedHandler onStarted;

	/// <summary>Raised when a dialogue has gone past its last phase, before its callback.</summary>
	public event EndedHandler onEnded;

	/// <summary>Raised with each text phase that is shown.</summary>
	public event TextPhaseHandler onTextPhase;

	internal void RaiseStarted()
	{
		if (onStarted != null) onStarted();
	}

	internal void RaiseEnded()
	{
		if (onEnded != null) onEnded();
	}

	internal void RaiseTextPhase(DialoguerTextData data)
	{
		if (onTextPhase != null) onTextPhase(data);
	}
}
