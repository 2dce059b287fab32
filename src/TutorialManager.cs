/*
 * Drives the in-level tutorial as a chain of dialogue steps called by trigger and event
 * components. Most steps set Time.timeScale to pauseTimeScale while their dialogue plays and
 * restore it to 1 in the completion callback. Some steps also activate the next phase's objects:
 * the jump obstacle, the attack target and trigger, and the shielded target. Step 1 is scheduled
 * one second after Start. After the end dialogue, it waits two seconds, fades in the overlay and
 * loads the "Level Select" level.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

	public GameObject[] tutorialStepViews;
	/// <summary>
	/// The default of 1 means no slowdown. A value of 0 would also stop scaled-time waits such as
	/// Invoke and WaitForSeconds until a dialogue callback restores 1.
	/// </summary>
	public float pauseTimeScale = 1F;


	private bool hasCompletedMovementTutorial;
	private bool hasFinishedBasicTutorial;
	

	private bool hasPerformedJumpAction;
	public bool hasPerformedAttackAction;
	public bool hasPerformedDiveAttackAction;
	
	
	public GameObject objectiveMovementTargetPrefab;

	public DialogueManager dialogManager;

	public GameObject JumpPhaseObstacle;

	public GameObject AttackPhaseBlobTarget;
	public GameObject AttackPhaseTrigger;

	public GameObject ShieldAttackPhaseBlobTarget;

	public Image transitionOverlay;

	void OnEnable() {

	}

	void OnDisable() {

	}
	
	void Start () {
		Invoke("TutorialDialogStep1", 1f);
	}

	
	public void TutorialDialogStep1() {

		Time.timeScale = pauseTimeScale;

		dialogManager.PlayDialogSequence(DialoguerDialogues.Tutorial1, () => {
			Time.timeScale = 1;
		});
	}

	public void TutorialDialogStep1Complete() {
		Time.timeScale = pauseTimeScale;

		// The null checks let a scene leave out a phase object without throwing.
		if (JumpPhaseObstacle) {
			JumpPhaseObstacle.SetActive(true);
		}

		dialogManager.PlayDialogSequence(DialoguerDialogues.Tutorial1Complete, () => {
			Time.timeScale = 1;
		});
	}

	public void TutorialDialogStep2() {
		Time.timeScale = pauseTimeScale;

		dialogManager.PlayDialogSequence(DialoguerDialogues.TutorialPhase2, () => {
			Time.timeScale = 1;
		});
	}

	public void TutorialDialogStep2Complete() {
		Time.timeScale = pauseTimeScale;

		if (AttackPhaseBlobTarget) {
			AttackPhaseBlobTarget.SetActive(true);
		}

		if (AttackPhaseTrigger) {
			AttackPhaseTrigger.SetActive(true);
		}

		dialogManager.PlayDialogSequence(DialoguerDialogues.TutorialPhase2Compelte, () => {
			Time.timeScale = 1;
		});
	}

	public void TutorialDialogStep3() {
		Time.timeScale = pauseTimeScale;
		
		dialogManager.PlayDialogSequence(DialoguerDialogues.TutorialPhase3, () => {
			Time.timeScale = 1;
		});
	}

	public void TutorialDialogStep3Complete() {
		// The flag makes later calls no-ops, so the dialogue plays and the shielded target is
		// enabled only once.
		if (hasPerformedAttackAction) {
			return;
		}

		hasPerformedAttackAction = true;

		Time.timeScale = pauseTimeScale;

		if (ShieldAttackPhaseBlobTarget) {
			ShieldAttackPhaseBlobTarget.SetActive(true);
		}
		
		dialogManager.PlayDialogSequence(DialoguerDialogues.TutorialPhase3Complete, () => {
			Time.timeScale = 1;
		});
	}


	public void TutorialDialogStep4() {
		Time.timeScale = pauseTimeScale;
		
		dialogManager.PlayDialogSequence(DialoguerDialogues.TutorialPhase4, () => {
			Time.timeScale = 1;
		});
	}

	public void TutorialDialogStep4Complete() {
		if(hasPerformedDiveAttackAction) {
			return;
		}
		hasPerformedDiveAttackAction = true;
		
		Time.timeScale = pauseTimeScale;
		
		dialogManager.PlayDialogSequence(DialoguerDialogues.TutorialPhase4Complete, () => {
			Time.timeScale = 1;
		});
	}

	public void OnShieldedMonsterKilled() {
		if (hasFinishedBasicTutorial) {
			return;
		}
		hasFinishedBasicTutorial = true;

		// Unlike the other steps, this one does not change the time scale before its dialogue
		// starts.
		dialogManager.PlayDialogSequence(DialoguerDialogues.TutorialEnd, () => {
			// The time scale is restored before Invoke, because Invoke measures scaled time and
			// would not fire while time is stopped.
			Time.timeScale = 1;

			Invoke("NavigateToMain", 2f);
		});
	}

	private void NavigateToMain() {
		transitionOverlay.gameObject.SetActive(true);
		transitionOverlay.DOFade(1, 0.4f).SetEase(Ease.OutExpo).OnComplete(()=> {
			MadLevelManager.MadLevel.LoadLevelByName("Level Select");
		});
	}
}
