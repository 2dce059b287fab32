// Stand-in for PlayMaker: HutongGames.PlayMaker.Fsm, the state machine that receives events.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// Prints each event it is sent.
	/// </summary>
	public class Fsm
	{
		internal readonly PlayMakerFSM Owner;

		internal Fsm(PlayMakerFSM owner)
		{
			Owner = owner;
		}

		public void Event(string fsmEventName)
		{
			Engine.Print("[fsm] " + Owner.gameObject.name + "/" + Owner.FsmName + ": " + fsmEventName);
		}
	}
}
