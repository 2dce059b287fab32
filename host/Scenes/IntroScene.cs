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
			SceneParts.BuildSoundManager();

			GameObject ui = SceneParts.Obj("Intro UI");

			// Shown by IntroManager.Start; its tween fades the first caption in.
			UILabel lblDialog = SceneParts.Label("lblDialog", ui, string.Empty);
			SceneParts.FadeIn(lblDialog.gameObject, FadeSeconds, true);
			lblDialog.gameObject.SetActive(false);

			UISprite picture = SceneParts.Sprite("spriteDialogImage", ui, string.Empty);
			SceneParts.FadeIn(picture.gameObject, FadeSeconds, false);
			picture.gameObject.SetActive(false);

			// Activated after the last caption; its enabled tween fades it in as it appears.
			UISprite fadeToBlack = SceneParts.Sprite("spriteFadeToBlack", ui, "black");
			fadeToBlack.color = Color.black;
			SceneParts.FadeIn(fadeToBlack.gameObject, FadeSeconds, true);
			fadeToBlack.gameObject.SetActive(false);

			SceneParts.ButtonWidget("btnSkip", ui, "Skip");

			IntroManager intro = SceneParts.Obj("IntroManager").AddComponent<IntroManager>();
			intro.lblDialog = lblDialog;
			intro.sDialogImage = picture;
			intro.sFadeToBlack = fadeToBlack;
			intro.dialogInterval = 8f;
			intro.skipClickInterval = 3f;
		}
	}
}
