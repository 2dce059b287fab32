using UnityEngine;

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
			SceneParts.BuildSoundManager();
			// MessengerHelper keeps itself across scenes (DontDestroyOnLoad); coming back Home keeps the
			// one that lives rather than adding a second.
			SceneParts.EnsureMessengerHelper();

			GameObject ui = SceneParts.Obj("Home UI");
			SceneParts.Label("labelTitle", ui, "Planet Hero");

			SceneParts.ButtonWidget("btnNewGame", ui, "New Game");
			GameObject btnLoad = SceneParts.ButtonWidget("btnLoad", ui, "Load Game");
			SceneParts.ButtonWidget("btnExit", ui, "Exit");

			// The overwrite dialog is hidden until New Game is pressed with a save present.
			GameObject dialogOverwrite = SceneParts.Obj("dialogOverwrite", ui);
			SceneParts.Label("labelOverwrite", dialogOverwrite, "A saved game exists. Start a new game and overwrite it?");
			SceneParts.ButtonWidget("btnOverwriteYes", dialogOverwrite, "Yes");
			SceneParts.ButtonWidget("btnOverwriteNo", dialogOverwrite, "No");
			dialogOverwrite.SetActive(false);

			GameObject settings = SceneParts.Obj("Settings", ui);
			UIToggle graphicToggle = Toggle("toggleGraphics", settings, "High Graphics");
			UIToggle audioToggle = Toggle("toggleSound", settings, "Sound");

			GameSettingsManager settingsManager = SceneParts.Obj("GameSettingsManager").AddComponent<GameSettingsManager>();
			settingsManager.graphicToggle = graphicToggle;
			settingsManager.audioToggle = audioToggle;

			TransitionManager transition = SceneParts.BuildTransitionManager();

			HomeManager home = SceneParts.Obj("HomeManager").AddComponent<HomeManager>();
			home.btnLoadGame = btnLoad.GetComponent<UIButton>();
			// Disabled in the scene; HomeManager enables it once it finds a valid save.
			home.btnLoadGame.isEnabled = false;
			home.dialogOverwrite = dialogOverwrite;
			home.GOTransitionOverlay = transition.ImageOverlay.gameObject;
		}

		/// <summary>An NGUI toggle with its caption in the child "Label".</summary>
		private static UIToggle Toggle(string name, GameObject parent, string caption)
		{
			GameObject go = SceneParts.Obj(name, parent);
			UIToggle toggle = go.AddComponent<UIToggle>();
			SceneParts.Label("Label", go, caption);
			return toggle;
		}
	}
}
