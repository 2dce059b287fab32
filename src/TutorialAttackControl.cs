/*
 * A trigger volume that, on the first entry of an object named hero(Clone), starts tutorial step 3
 * and destroys itself.
 */
using UnityEngine;

public class TutorialAttackControl : MonoBehaviour {

	private bool hasTriggerAttackStartPhase;
	public TutorialManager tutorialManager;
	
	void Start () {
	
	}

	void OnTriggerEnter(Collider other) {

		if (other.gameObject.name.Equals("hero(Clone)") && !hasTriggerAttackStartPhase) {
			hasTriggerAttackStartPhase = true;
			tutorialManager.TutorialDialogStep3();
			Destroy(this.gameObject);
		}
		
	}
}
