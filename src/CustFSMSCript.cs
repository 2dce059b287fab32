/*
 * On start, sends the Open Lid event to this object's PlayMakerFSM, if present.
 */
using UnityEngine;

public class CustFSMSCript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		PlayMakerFSM fsm = GetComponent<PlayMakerFSM>();
		if(fsm != null) {
			fsm.Fsm.Event("Open Lid");
		}
	}
	
}
