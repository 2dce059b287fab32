// Stand-in for Advanced C# Messenger: ListenerException, a listener of the wrong signature.
using System;

public class ListenerException : Exception
{
	public ListenerException(string message) : base(message)
	{
	}
}
