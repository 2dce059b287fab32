// Stand-in for PlayMaker: PlayMakerFSM, the component holding one state machine.
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// The state graphs are scene assets and are not rebuilt: this component only names its machine
/// and records the events sent to it. The graphs' actions are done by the host's set/send commands.
/// </summary>
public class PlayMakerFSM : MonoBehaviour
{
	public string FsmName = "FSM";

	private Fsm fsm;

	public Fsm Fsm
	{
		get
		{
			// A copied component (Instantiate) gets its own machine, not the original's.
			if (fsm == null || !ReferenceEquals(fsm.Owner, this))
			{
				fsm = new Fsm(this);
			}
			return fsm;
		}
	}
}
