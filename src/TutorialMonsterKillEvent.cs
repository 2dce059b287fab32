/*
 * Reports one monster's hits and death to the tutorial manager. For an ordinary monster, its first
 * death completes step 3. For a shield-phase monster, the first hit with its shield on starts step
 * 4, the first guard break completes it, and its first death ends the tutorial. Each report fires
 * at most once.
 */
using UnityEngine;

public class TutorialMonsterKillEvent : MonoBehaviour {
	public TutorialManager tutorialManager;

	public bool isShieldPhaseMonster;
	private bool hasTriggeredKillEvent;
	private bool hasTriggerFirstHitWithShield;
	private bool hasTriggerGuardBreak;
	private bool isPrimaryTutorialComplete;
	
	void Start () {
	
	}

	public void FirstTimeHitWithShieldOn() {
		if (isShieldPhaseMonster && !hasTriggerFirstHitWithShield) {
			hasTriggerFirstHitWithShield = true;
			tutorialManager.TutorialDialogStep4();
		}
	}

	public void FirstTimeHitWithGuardBreak() {
		if (isShieldPhaseMonster && !hasTriggerGuardBreak) {
			hasTriggerGuardBreak = true;
			tutorialManager.TutorialDialogStep4Complete();
		}
	}

	public void OnMonsterDeath() {
		if (!hasTriggeredKillEvent && !isShieldPhaseMonster ) {
			hasTriggeredKillEvent = true;
			tutorialManager.TutorialDialogStep3Complete();
		} else if (isShieldPhaseMonster && !isPrimaryTutorialComplete) {	
			isPrimaryTutorialComplete = true;
			tutorialManager.OnShieldedMonsterKilled();
		}

	}
	
	
}
