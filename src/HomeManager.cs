using UnityEngine;

using Newtonsoft.Json;

/// <summary>
/// Drives the home screen. It enables the load button only when a readable save exists, and it
/// writes a fresh save for a new game, showing an overwrite prompt first when a save is present. It
/// then moves to the tutorial or level select scene, through a transition when one is available.
/// </summary>
public class HomeManager : MonoBehaviour
{
	public UIButton btnLoadGame;
	
	public GameObject dialogOverwrite;
	
	public GameObject GOTransitionOverlay;
	
	private bool hasPlayerSave = false;
	
	void Awake()
	{
		Dialoguer.Initialize();
	}
	
	void Start()
	{
		Application.targetFrameRate = 60;
		hasPlayerSave = checkPlayerSave();
		setMainButtonStates();
	}
	
	private void setMainButtonStates()
	{
		btnLoadGame.isEnabled = hasPlayerSave;
	}
	
	private bool checkPlayerSave()
	{
		
		// A save counts only if the key exists, the stored string is non-empty, and the decrypted
		// text deserializes to a non-null object.
		if(ES2.Exists("_889arsvent32trl.dat?tag=" + SevenConstants.playerSaveKey ))
		{
			// TEST LOADING
			string data = ES2.Load<string>("_889arsvent32trl.dat?tag=" + SevenConstants.playerSaveKey);
			if(data.Length>0)
			{
				string decryptedData = CommonUtils.Decrypt(data);
				
					PlayerModel playerData = JsonConvert.DeserializeObject<PlayerModel>(decryptedData);
				if(playerData != null)
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}
	
	/// <summary>
	/// With an existing save this only shows the prompt; startNewGameOverwrite writes the save
	/// without this check.
	/// </summary>
	public void startNewGame()
	{
		if(!hasPlayerSave)
		{
			createNewSave();
		}
		else
		{
			dialogOverwrite.SetActive(true);
		}
	}
	
	public void startNewGameOverwrite()
	{
		createNewSave();
	}
	
	private void createNewSave()
	{
		// Create Player Save file
			PlayerModel playerData = new PlayerModel();
			playerData.weaponLevel = 1;
			playerData.healthLevel = 1;
			playerData.armorLevel = 1;
			playerData.attackOrb = 100;
			playerData.defenseOrb = 0;
			playerData.healthOrb = 0;
			playerData.collected_weapons = new System.Collections.Generic.List<int>();
			playerData.collected_weapons.Add(0);
			playerData.equipped_weapon = 0;
			playerData.energy = 15;
			playerData.runes = 5;
			playerData.healthPotion = 2;
			playerData.hasPurchasedOnce = false;
			
			#region MWP16
			
			// Clears level progress, so stars and unlocks from the earlier save go too.
			MadLevelManager.MadLevelProfile.Reset();
			#endregion
			
			// persistent settings
			int toggleGraphics = PlayerPrefs.GetInt(SevenConstants.SETTING_GRAPHIC_QUALITY_TOGGLE, 1);
			// Both settings are read before PlayerPrefs is wiped and written back afterwards,
			// defaulting to 1 when missing; everything else in PlayerPrefs is lost.
			int toggleAudio = PlayerPrefs.GetInt(SevenConstants.SETTING_AUDIO_TOGGLE, 1);

			// cleanup
			PlayerPrefs.DeleteAll();


			// restore persistent settings
			PlayerPrefs.SetInt(SevenConstants.SETTING_GRAPHIC_QUALITY_TOGGLE, toggleGraphics);
			PlayerPrefs.SetInt(SevenConstants.SETTING_AUDIO_TOGGLE, toggleAudio);

			// Serialize then encrypt, the reverse of checkPlayerSave's decrypt then deserialize,
			// under the same key.
			string jsonPackPlayerData = JsonConvert.SerializeObject(playerData);
			string encryptedData = CommonUtils.Encrypt(jsonPackPlayerData);
			
			ES2.Save(encryptedData, "_889arsvent32trl.dat?tag=" + SevenConstants.playerSaveKey);
		sceneTransitionAction = SceneAction.NewGame;
		handleSceneAction();
	}
	
	public void loadGame()
	{
		if(hasPlayerSave)
		{
			sceneTransitionAction = SceneAction.LoadGame;
			handleSceneAction();
		}
	}
	
	private enum SceneAction
	{
		NewGame = 0,
		LoadGame = 1
	}
	
	private SceneAction sceneTransitionAction;
	
	/// <summary>
	/// Reads sceneTransitionAction, so callers set it first.
	/// </summary>
	public void handleSceneAction()
	{
		switch(sceneTransitionAction)
		{
		case SceneAction.NewGame: 
			if (TransitionManager.Instance)
				TransitionManager.Instance.PlaySceneTransitionWithCallback(()=>{MadLevelManager.MadLevel.LoadLevelByName("Level Tutorial"); });
			else
				MadLevelManager.MadLevel.LoadLevelByName("Level Tutorial");
			break;
		case SceneAction.LoadGame: 
			if (TransitionManager.Instance)
				TransitionManager.Instance.PlaySceneTransitionWithCallback(()=>{MadLevelManager.MadLevel.LoadLevelByName("Level Select"); });
			else
				MadLevelManager.MadLevel.LoadLevelByName("Level Select");
			break;
		}
	}
	
	public void ExitGame()
	{
		Application.Quit();
	}
}
