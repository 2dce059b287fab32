// Stand-in for Advanced C# Messenger: Messenger, a global table of named events.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each event name holds one delegate of one signature. Adding a listener of another signature
/// than the ones already there throws ListenerException; a broadcast whose signature differs from
/// the listeners' throws BroadcastException. A broadcast with no listener does nothing. The table
/// is emptied by Cleanup and when the engine resets.
/// </summary>
public static class Messenger
{
	private static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	static Messenger()
	{
		Engine.Resetting += Cleanup;
	}

	public static void AddListener(string eventType, Callback handler)
	{
		OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback)eventTable[eventType] + handler;
	}

	public static void AddListener<T>(string eventType, Callback<T> handler)
	{
		OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		Delegate listeners;
		if (eventTable.TryGetValue(eventType, out listeners) && listeners is Callback)
		{
			SetOrRemove(eventType, (Callback)listeners - handler);
		}
	}

	public static void RemoveListener<T>(string eventType, Callback<T> handler)
	{
		Delegate listeners;
		if (eventTable.TryGetValue(eventType, out listeners) && listeners is Callback<T>)
		{
			SetOrRemove(eventType, (Callback<T>)listeners - handler);
		}
	}

	public static void Broadcast(string eventType)
	{
		Delegate listeners;
		if (!eventTable.TryGetValue(eventType, out listeners))
		{
			return;
		}
		Callback callback = listeners as Callback;
		if (callback == null)
		{
			throw new BroadcastException(eventType, listeners, typeof(Callback));
		}
		// The delegate taken here is immutable, so listeners may remove themselves while it runs.
		callback();
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		Delegate listeners;
		if (!eventTable.TryGetValue(eventType, out listeners))
		{
			return;
		}
		Callback<T> callback = listeners as Callback<T>;
		if (callback == null)
		{
			throw new BroadcastException(eventType, listeners, typeof(Callback<T>));
		}
		callback(arg1);
	}

	/// <summary>
	/// Removes every listener of every event.
	/// </summary>
	public static void Cleanup()
	{
		eventTable.Clear();
	}

	private static void OnListenerAdding(string eventType, Delegate handler)
	{
		Delegate listeners;
		if (!eventTable.TryGetValue(eventType, out listeners))
		{
			eventTable.Add(eventType, null);
			return;
		}
		if (listeners != null && listeners.GetType() != handler.GetType())
		{
			throw new ListenerException(string.Format(
				"Listener of type {0} added to event \"{1}\" whose listeners are {2}",
				handler.GetType().Name, eventType, listeners.GetType().Name));
		}
	}

	private static void SetOrRemove(string eventType, Delegate remaining)
	{
		if (remaining == null)
		{
			eventTable.Remove(eventType);
		}
		else
		{
			eventTable[eventType] = remaining;
		}
	}
}
