// Stand-in for PlayMaker: HutongGames.PlayMaker.Fsm, the state machine that receives events.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// Keeps the events it was sent (LastEvent, Events) and prints each one.
	/// </summary>
	public class Fsm
	{
		public string LastEvent;
		public readonly List<string> Events = new List<string>();

		internal readonly PlayMakerFSM Owner;

		internal Fsm(PlayMakerFSM owner)
		{
			Owner = owner;
		}

		public void Event(string fsmEventName)
		{
			LastEvent = fsmEventName;
			Events.Add(fsmEventName);
			Engine.Print("[fsm] " + Owner.gameObject.name + "/" + Owner.FsmName + ": " + fsmEventName);
		}
	}
}
