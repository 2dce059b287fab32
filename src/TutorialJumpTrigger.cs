/*
 * A trigger volume set up as either the start or the end of the jump phase. When an object named
 * exactly hero(Clone) enters, it reports start or end to the parent controller.
 */
using UnityEngine;

public class TutorialJumpTrigger : MonoBehaviour {
	public TutorialJumpPhaseController jumpPhaseParent;
	public bool isStartTrigger;
	private bool hasTriggerStartEvent;
	private bool hasTriggerStopEvent;

	void Start () {
	
	}

	void OnTriggerEnter(Collider other){

		// Separate flags let each event fire at most once per trigger, even if the hero re-enters.
		if (other.gameObject.name.Equals("hero(Clone)") && isStartTrigger && !hasTriggerStartEvent) {
			hasTriggerStartEvent = true;
			jumpPhaseParent.StartTutorialJumpPhase();
		} else if (other.gameObject.name.Equals("hero(Clone)") && !isStartTrigger && !hasTriggerStopEvent) {
			hasTriggerStopEvent = true;
			jumpPhaseParent.EndTutorialJumpPhase();
		}

		
	}
}
