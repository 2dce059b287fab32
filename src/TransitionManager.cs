/*
 * Plays DOTween scene transitions on a UI overlay. Half a second after Start, the intro empties
 * the logo and wing fills, slides the loading group down, fades the overlay out and then hides
 * both. PlaySceneTransitionWithCallback runs the reverse and calls the callback when it finishes,
 * or immediately when no overlay is set. The first instance to wake becomes the static Instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public  class TransitionManager : MonoBehaviour {

	public static TransitionManager Instance;

	public Image ImageOverlay;
	public RectTransform loadingGroup;

	public Image imageLogo;
	public Image imageWingL;
	public Image imageWingR;

	void Awake() {
		if (Instance == null) {
			Instance = this;
		}
	}
	
	void Start () {
		// The reveal runs on scaled time, so a scene entered with the game paused is unpaused first.
		if (Time.timeScale == 0f) {
			Time.timeScale = 1f;
		}
		Invoke("PlayInTransition", .5f);
	}

	private void PlayInTransition() {
		Sequence introSequence = DOTween.Sequence();
		// Append chains these steps one after another: 0.15 × 3 + 0.4 + 0.3 gives 1.15 seconds in
		// total.
		introSequence.Append(imageLogo.DOFillAmount(0, 0.15f).SetEase(Ease.OutExpo));
		introSequence.Append(imageWingL.DOFillAmount(0, 0.15f).SetEase(Ease.OutExpo));
		introSequence.Append(imageWingR.DOFillAmount(0, 0.15f).SetEase(Ease.OutExpo));
		introSequence.Append(loadingGroup.DOLocalMoveY(-550, .4f).SetEase(Ease.OutExpo));
		introSequence.Append(ImageOverlay.DOFade(0, 0.3f).SetEase(Ease.OutExpo));
		introSequence.OnComplete(()=>{			
			// Sets the speed back to normal in case the previous scene left the game slowed.
			if (Time.timeScale != 1f) {
				Time.timeScale = 1f;
			}

			ImageOverlay.gameObject.SetActive(false);
			loadingGroup.gameObject.SetActive(false);
		});
	}

	public void PlaySceneTransitionWithCallback(Action cb) {
		if (ImageOverlay) {
			// The intro leaves both objects inactive, so they must be shown again before their
			// tweens can be seen.
			if (!ImageOverlay.gameObject.activeSelf) {
				ImageOverlay.gameObject.SetActive(true);
			}
			
			if (!loadingGroup.gameObject.activeSelf) {
				loadingGroup.gameObject.SetActive(true);
			}

			Sequence outroSequence = DOTween.Sequence();
			outroSequence.Append(ImageOverlay.DOFade(1, 0.3f).SetEase(Ease.InExpo));
			outroSequence.Append(loadingGroup.DOLocalMoveY(-280, .4f).SetEase(Ease.InExpo));
			// Insert places a tween at an absolute time. The fade and move end at 0.7 s, the wings
			// start at 1.0 s, and the logo runs from 1.1 s to 1.4 s, when the callback fires.
			outroSequence.Insert(1f, imageWingL.DOFillAmount(1, 0.3f).SetEase(Ease.InExpo));
			outroSequence.Insert(1f, imageWingR.DOFillAmount(1, 0.3f).SetEase(Ease.InExpo));
			outroSequence.Insert(1.1f, imageLogo.DOFillAmount(1, 0.3f).SetEase(Ease.InExpo));
			outroSequence.OnComplete(()=> {
				cb();
			});
		}else {
			// With no overlay the callback runs immediately, so a caller never depends on a
			// transition having played.
			cb();
		}
	}
}
