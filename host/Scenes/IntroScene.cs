using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// The intro: IntroManager with its caption label, picture sprite and fade-to-black overlay, each
	/// with a TweenAlpha. The caption label starts hidden with its fade-in armed (IntroManager shows
	/// it in Start); the picture and the black overlay start hidden. Skip: `send IntroManager
	/// introSequenceSkipNextSequence` (`send btnSkip OnClick` plays the click sound).
	/// </summary>
	public static class IntroScene
	{
		/// <summary>Seconds of each caption fade; IntroManager waits one second for it.</summary>
		public const float FadeSeconds = 1f;

		public static void Build()
		{
			SceneRegistry.AddSoundManager();

			GameObject ui = new GameObject("Intro UI");

			// Shown by IntroManager.Start; its tween fades the first caption in.
			UILabel lblDialog = SceneRegistry.Label(ui, "lblDialog", string.Empty);
			TweenAlpha labelFade = Fade(lblDialog.gameObject, true);
			lblDialog.gameObject.SetActive(false);

			UISprite picture = SceneRegistry.Sprite(ui, "spriteDialogImage", string.Empty);
			Fade(picture.gameObject, false);
			picture.gameObject.SetActive(false);

			// Activated after the last caption; its enabled tween fades it in as it appears.
			UISprite fadeToBlack = SceneRegistry.Sprite(ui, "spriteFadeToBlack", "black");
			fadeToBlack.color = Color.black;
			Fade(fadeToBlack.gameObject, true);
			fadeToBlack.gameObject.SetActive(false);

			SceneRegistry.Button(ui, "btnSkip", "Skip");

			IntroManager intro = new GameObject("IntroManager").AddComponent<IntroManager>();
			intro.lblDialog = lblDialog;
			intro.sDialogImage = picture;
			intro.sFadeToBlack = fadeToBlack;
			intro.dialogInterval = 8f;
			intro.skipClickInterval = 3f;
			labelFade.duration = FadeSeconds;
		}

		private static TweenAlpha Fade(GameObject go, bool playsWhenShown)
		{
			TweenAlpha tween = go.AddComponent<TweenAlpha>();
			tween.from = 0f;
			tween.to = 1f;
			tween.duration = FadeSeconds;
			tween.enabled = playsWhenShown;
			return tween;
		}
	}
}
