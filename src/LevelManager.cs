/*
 * Button handlers for the in-level menu: return to level select, a one-time revive paid with
 * runes, advancing to the next level for one energy, and pausing. Scene changes play the
 * TransitionManager transition when one exists and load directly otherwise.
 */
using UnityEngine;
using MadLevelManager;

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// Limits revives to one for the life of this component.
	/// </summary>
	private bool hasRevivedOnce = false;
	private GameObject btnRevive;

	// Use this for initialization
	void Start () {
	}

	public void ReturnToLevelSelect() {
		// Leaving from the pause menu would otherwise carry timeScale 0 into the loaded scene.
		if (Time.timeScale == 0) {
			Time.timeScale = 1;
		}
		if (TransitionManager.Instance) {
			TransitionManager.Instance.PlaySceneTransitionWithCallback (()=> 
				{
					MadLevelManager.MadLevel.LoadLevelByName("Level Select");
					});
		} else {
			MadLevelManager.MadLevel.LoadLevelByName("Level Select");
		}
	}

	public void RestartLevel(){
		if (Time.timeScale == 0) {
			Time.timeScale = 1;
		}
		if (PlayerManager.use) {
			// A revive costs two runes, e.g. 5 becomes 3; with fewer than two, or after one
			// revive, only the error sound plays.
			if (PlayerManager.use.playerData.runes >= 2 && !hasRevivedOnce) {
				if (SoundManager.Instance) {
					SoundManager.Instance.PlayButtonClick ();
				}
				hasRevivedOnce = true;
				btnRevive = GameObject.Find ("btnRestart");
				if (btnRevive) {
					btnRevive.SetActive (false);
				}
				PlayerManager.use.playerData.runes -= 2;
				if (PlayerManager.use.playerData.runes < 0) {
					PlayerManager.use.playerData.runes = 0;
				}
				PlayerManager.use.isPlayerDataDirty = true;
				PlayerManager.use.SavePlayerData ();
				Messenger.Broadcast (SevenConstants.eventPlayerRevive);
			} else {
				if (SoundManager.Instance) {
					SoundManager.Instance.PlayButtonErrorClick ();
				}
			}
		}
	}
	
	public void NextLevel() {
		// One energy is spent before checking for a next level; with zero energy the depleted
		// dialog is shown instead.
		if (PlayerManager.use != null && PlayerManager.use.playerData.energy > 0) {
			PlayerManager.use.playerData.energy--;
			PlayerManager.use.isPlayerDataDirty = true;
			PlayerManager.use.SavePlayerData();
			if (MadLevel.HasNext (MadLevel.Type.Level)) {
				// Resets the time scale so the transition runs and the next scene does not start paused.
				if (Time.timeScale == 0) {
					Time.timeScale = 1;
				}
				if (TransitionManager.Instance) {
					TransitionManager.Instance.PlaySceneTransitionWithCallback (()=> 
						{
							MadLevel.LoadLevelByName (MadLevel.GetNextLevelName (MadLevel.Type.Level));
						});
				} else {
					MadLevel.LoadLevelByName (MadLevel.GetNextLevelName (MadLevel.Type.Level));
				}
			}
		} else if (InGameEnergyManager.Instance) {
			InGameEnergyManager.Instance.ShowEnergyDepletedDialog ();
		}
	}

	/// <summary>
	/// PauseGame and ResumeGame both toggle, so each one flips whatever state the game is in.
	/// </summary>
	public void PauseGame(){
		if (GameManager.instance != null) {
			GameManager.instance.ToggleGamePause ();
		}
	}

	public void ResumeGame(){
		if (GameManager.instance != null) {
			GameManager.instance.ToggleGamePause ();
		}
	}
}
