/*
 * Links an inventory grid button to the shared info window: enabling points its tween at the
 * window, and clicking loads this item into it.
 */
using UnityEngine;

public class InvItemHandler : MonoBehaviour {
	private GameObject invInfoWindow;
	public Equipment equipment;

	void OnEnable(){
		invInfoWindow = GlobalScript.use.InvInfoWindow;
		UIPlayTween itemPlayTween = transform.GetComponent<UIPlayTween> ();
		itemPlayTween.tweenTarget = invInfoWindow;
	}

	public void OnItemBtnClick(){
		InvInfoWIndow itemInfoHandler = invInfoWindow.transform.GetComponent<InvInfoWIndow> ();
		if (equipment != null) {
			itemInfoHandler.OnInvItemLoad(equipment, gameObject);
		}
	}
}
