/*
 * Loads the graphics and audio flags from PlayerPrefs as 1 or 0, defaulting to 1, and shows them
 * on two UIToggles. Audio is muted or unmuted through AudioListener.volume. The toggle callbacks
 * save only when a value changes, and the graphics flag is only stored here.
 */
using UnityEngine;

public class GameSettingsManager : MonoBehaviour {

	public UIToggle graphicToggle;
	
	public UIToggle audioToggle;
	
	private int graphicSettingValue;
	
	private int audioSettingValue;
	
	// Use this for initialization
	void Start () {	
		graphicSettingValue = PlayerPrefs.GetInt(SevenConstants.SETTING_GRAPHIC_QUALITY_TOGGLE, 1);	
		audioSettingValue = PlayerPrefs.GetInt(SevenConstants.SETTING_AUDIO_TOGGLE, 1);
		
		graphicToggle.value = (graphicSettingValue == 1) ? true : false;
		
		audioToggle.value = (audioSettingValue == 1) ? true : false;
		
		ApplyAudioSettings();
	}
	
	private void ApplyAudioSettings() {
		// The volume is global, so 0 silences every AudioSource without stopping it.
		AudioListener.volume 	= (audioSettingValue == 1) ? 1f : 0f;
	}
	
	#region ON:EVENT - GRAPHIC TOGGLE STATE CHANGED	
	public void OnGraphicToggleStateChange(bool status) {

		int tempVal = (status == true) ? 1 : 0;
		if(graphicSettingValue != tempVal) {
			graphicSettingValue = tempVal;
			PlayerPrefs.SetInt(SevenConstants.SETTING_GRAPHIC_QUALITY_TOGGLE, graphicSettingValue);
		}
		
	}
	#endregion
	
	
	#region ON:EVENT - SOUND TOGGLE STATE CHANGED
	public void OnSoundToggleStateChange(bool status) {
		
		int tempVal = (status == true) ? 1 : 0;
		
		if(audioSettingValue != tempVal) {
			audioSettingValue = tempVal;
			PlayerPrefs.SetInt(SevenConstants.SETTING_AUDIO_TOGGLE, audioSettingValue);
			
			ApplyAudioSettings();
			// apply the audio changes
			
		}
	}
	
	
	
	
	#endregion
	
	
}
