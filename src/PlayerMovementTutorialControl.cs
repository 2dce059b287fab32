/*
 * Tracks the first movement tutorial step. Left and right actions arrive as strings through
 * HandlerPlayerActions, and once both have been seen, in either order, part 1 is marked done. A
 * coroutine then waits two seconds, finds a TutorialManager in the scene and reports step 1
 * complete. Attack and dive strings are matched but change nothing.
 */
using UnityEngine;
using System.Collections;

public class PlayerMovementTutorialControl : MonoBehaviour {

	private bool isTutorialPart1 = true;	
	private bool hasPerformedLeftMovementAction;
	private bool hasPerformedRightMovementAction;



	private bool isTutorialPart1Complete;


	private bool isTutorialPart2;
	private bool isTutorialPart2Complete;

	private bool isTutorialPart3;
	private bool isTutorialPart3Complete;

	private bool isTutorialPart4;
	private bool isTutorialPart4Complete;

	private TutorialManager tutorialManager;

	void Start () {
	
	}
	
	/// <summary>
	/// Matching is exact and case-sensitive, so "Left" is ignored, and a null action throws when
	/// Equals is called on it.
	/// </summary>
	public void HandlerPlayerActions (string action) {
		if (action.Equals("left")) {
			onPerformLeftMovementAction();
		} else if (action.Equals("right")) {
			onPerformRightMovementAction();
		} else if (action.Equals("attack")) {

		}else if (action.Equals("dive")) {

		}
	}


	private void onPerformLeftMovementAction () {
		// Each direction counts only once. For the sequence left, left, right, the second left
		// returns here and the coroutine starts on the right, exactly once.
		if (hasPerformedLeftMovementAction) {
			return;
		}
		hasPerformedLeftMovementAction = true;
		if (hasPerformedRightMovementAction) {
			isTutorialPart1 = false;
			isTutorialPart1Complete = true;
			StartCoroutine(phase2CoRoutine());
		}

	}
	private void onPerformRightMovementAction () {
		if (hasPerformedRightMovementAction) {
			return;
		}
		hasPerformedRightMovementAction = true;

		if (hasPerformedLeftMovementAction) {
			isTutorialPart1 = false;
			isTutorialPart1Complete = true;
			StartCoroutine(phase2CoRoutine());
		}
	}

	IEnumerator phase2CoRoutine() {

		isTutorialPart2 = true;
		// WaitForSeconds counts scaled time, so a slowed Time.timeScale stretches this delay.
		yield return new WaitForSeconds(2f);
		// The manager is looked up only after the wait; if the scene has none, nothing is
		// reported.
		tutorialManager = (TutorialManager)FindObjectOfType(typeof(TutorialManager));
		if (tutorialManager) {
			tutorialManager.TutorialDialogStep1Complete();
		}
	}

	private void onPerformJumpAction() {
	}
}
