// Stand-in for NGUI: UIPlayTween, plays the tweens of a target object (on click or by call).
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	/// <summary>Object whose tweens are played; this object when not set.</summary>
	public GameObject tweenTarget;

	/// <summary>
	/// Plays every UITweener on the target forward or back. An inactive target is activated first
	/// when playing forward (a window being opened).
	/// </summary>
	public void Play(bool forward)
	{
		GameObject go = (tweenTarget != null) ? tweenTarget : gameObject;

		if (!go.activeSelf)
		{
			if (!forward) return;
			go.SetActive(true);
		}

		UITweener[] tweens = go.GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].Play(forward);
		}
	}

	/// <summary>NGUI's default trigger: a click plays forward.</summary>
	void OnClick()
	{
		Play(true);
	}
}
