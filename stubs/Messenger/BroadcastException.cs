// Stand-in for Advanced C# Messenger: BroadcastException, a broadcast of the wrong signature.
using System;

public class BroadcastException : Exception
{
	public BroadcastException(string eventType, Delegate listeners, Type broadcastType)
		: base(string.Format("Broadcasting event \"{0}\" as {1}, but its listeners are {2}",
			eventType, broadcastType.Name, listeners.GetType().Name))
	{
	}
}
