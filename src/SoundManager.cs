/*
 * Holds three UI sound clips and plays them through NGUITools. The first instance to wake becomes
 * the static Instance, and later ones leave it unchanged.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager Instance;

	public AudioClip buttonClickClip;
	public AudioClip buttonErrorClickClip;
	public AudioClip powerUpClip;

	void Awake() {
		if (Instance == null) {
			Instance = this;
		}
	}

	void Start () {
	
	}
	
	public void PlayButtonClick() {
		NGUITools.PlaySound(buttonClickClip);
	}

	public void PlayPoperUpClick() {
		NGUITools.PlaySound(powerUpClip);
	}

	public void PlayButtonErrorClick() {
		NGUITools.PlaySound(buttonErrorClickClip);
	}
}
