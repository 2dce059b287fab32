/*
 * Runs two one-time dialogue tutorials on the map screen, each remembered as a PlayerPrefs int
 * that changes from 0 to 1 only when its dialogue sequence finishes. The briefing is scheduled
 * from Start, and the power-up tutorial runs when OnStartPowerUpTutorialPressed is called. Both
 * hide the shared overlay when they finish.
 */
using UnityEngine;

public class MapTutorial : MonoBehaviour {

    public DialogueManager dialogManager;
    public GameObject nguiOverlay;

    /// <summary>
    /// These are stored PlayerPrefs key names, so renaming either one makes players who already
    /// finished that tutorial see it again.
    /// </summary>
    private string KEY_NEW_GAME_BRIEFING = "tutorial_new_game_briefing_1433";
    private string KEY_POWER_UP = "tutorial_power_up_key_1433";

    /// <summary>
    /// The briefing starts 2 seconds after load, and only while the stored flag is still 0;
    /// otherwise the overlay is hidden at once.
    /// </summary>
    void Start () {
        int newGameBriefingDone = PlayerPrefs.GetInt(KEY_NEW_GAME_BRIEFING, 0);
        if (newGameBriefingDone == 0) {
            // Invoke finds the method by its string name, so this string must match the method
            // name exactly.
            Invoke("playBriefingTutorial", 2f);
        } else {
            nguiOverlay.SetActive(false);
        }
    }

    private void playBriefingTutorial() {
        dialogManager.PlayDialogSequence(DialoguerDialogues.NewGameBriefing, () => {
            nguiOverlay.SetActive(false);
            // The flag is written only after the dialogue ends, so leaving partway through replays
            // the briefing on the next load.
            PlayerPrefs.SetInt(KEY_NEW_GAME_BRIEFING, 1);
        });
    }

    public void OnStartPowerUpTutorialPressed() {
        // A missing key reads as 0, so the tutorial runs on the first press and never again after
        // it completes.
        int powerUpTutorialDone = PlayerPrefs.GetInt(KEY_POWER_UP, 0);
        if (powerUpTutorialDone == 0) {
            StartUpgradeTutorial();
        }
    }

    private void StartUpgradeTutorial() {
        dialogManager.PlayDialogSequence(DialoguerDialogues.UpgradeTutorial, () => {
            nguiOverlay.SetActive(false);
            PlayerPrefs.SetInt(KEY_POWER_UP, 1);
        });
    }
}
