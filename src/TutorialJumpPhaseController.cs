/*
 * Forwards the start and end of the jump phase to the tutorial manager's step 2 dialogues.
 */
using UnityEngine;

public class TutorialJumpPhaseController : MonoBehaviour {
	public TutorialManager tutorialManager;

	void Start () {
	
	}


	public void StartTutorialJumpPhase() {
		tutorialManager.TutorialDialogStep2();
	}

	public void EndTutorialJumpPhase() {
		tutorialManager.TutorialDialogStep2Complete();
	}
}
