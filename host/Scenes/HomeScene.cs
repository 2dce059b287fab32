using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
	/// <summary>
	/// The home screen: HomeManager with its New/Load/Exit buttons and the overwrite dialog, the
	/// settings toggles (GameSettingsManager), SoundManager, TransitionManager (the loading cover that
	/// opens on start and closes before a scene change) and MessengerHelper (kept across scenes).
	/// Buttons call their handlers through the host: `send HomeManager startNewGame`,
	/// `send HomeManager loadGame`, `send HomeManager startNewGameOverwrite`,
	/// `send HomeManager ExitGame`, `send GameSettingsManager OnSoundToggleStateChange false`;
	/// `send btnNewGame OnClick` plays the button's click sound.
	/// </summary>
	public static class HomeScene
	{
		public static void Build()
		{
			SceneRegistry.AddSoundManager();
			// MessengerHelper keeps itself across scenes (DontDestroyOnLoad); coming back Home keeps the
			// one that lives rather than adding a second.
			if (Object.FindObjectOfType<MessengerHelper>() == null)
				new GameObject("MessengerHelper").AddComponent<MessengerHelper>();

			GameObject ui = new GameObject("Home UI");
			SceneRegistry.Label(ui, "labelTitle", "Planet Hero");

			GameObject btnNewGame = SceneRegistry.Button(ui, "btnNewGame", "New Game");
			GameObject btnLoad = SceneRegistry.Button(ui, "btnLoad", "Load Game");
			SceneRegistry.Button(ui, "btnExit", "Exit");

			// The overwrite dialog is hidden until New Game is pressed with a save present.
			GameObject dialogOverwrite = SceneRegistry.Child(ui, "dialogOverwrite");
			SceneRegistry.Label(dialogOverwrite, "labelOverwrite", "A saved game exists. Start a new game and overwrite it?");
			SceneRegistry.Button(dialogOverwrite, "btnOverwriteYes", "Yes");
			SceneRegistry.Button(dialogOverwrite, "btnOverwriteNo", "No");
			dialogOverwrite.SetActive(false);

			GameObject settings = SceneRegistry.Child(ui, "Settings");
			GameObject toggleGraphics = SceneRegistry.Child(settings, "toggleGraphics");
			UIToggle graphicToggle = toggleGraphics.AddComponent<UIToggle>();
			SceneRegistry.Label(toggleGraphics, "Label", "High Graphics");
			GameObject toggleSound = SceneRegistry.Child(settings, "toggleSound");
			UIToggle audioToggle = toggleSound.AddComponent<UIToggle>();
			SceneRegistry.Label(toggleSound, "Label", "Sound");

			GameSettingsManager settingsManager = new GameObject("GameSettingsManager").AddComponent<GameSettingsManager>();
			settingsManager.graphicToggle = graphicToggle;
			settingsManager.audioToggle = audioToggle;

			TransitionManager transition = SceneRegistry.AddTransitionManager();

			HomeManager home = new GameObject("HomeManager").AddComponent<HomeManager>();
			home.btnLoadGame = btnLoad.GetComponent<UIButton>();
			// Disabled in the scene; HomeManager enables it once it finds a valid save.
			home.btnLoadGame.isEnabled = false;
			home.dialogOverwrite = dialogOverwrite;
			home.GOTransitionOverlay = transition.ImageOverlay.gameObject;
		}
	}
}
