/*
 * When a collider named heroHitBox enters, hands it to the DroppedItemManager found under this
 * object's parent.
 */
using UnityEngine;

	public class ItemDropTrigger : MonoBehaviour {
		private DroppedItemManager dim;
		
		void Start() {
			dim = gameObject.transform.parent.gameObject.GetComponentInChildren<DroppedItemManager>();
		}
		
		void OnTriggerEnter(Collider trigger) {
			if (trigger.name.Equals("heroHitBox")){
				dim.DestroyMeNow(trigger.gameObject.transform);
			}
		}
}
