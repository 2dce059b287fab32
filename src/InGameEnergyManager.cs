/*
 * Refills player energy from a dialog. The depleted dialog is opened here, and the player restores
 * energy either by spending one rune or by watching an ad, whose completion calls
 * OnVideoAdRewardsComplete. Both paths end in SetEnergyToMax, which fills, saves and confirms.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class InGameEnergyManager: MonoBehaviour {

    public static InGameEnergyManager Instance;
    public AdAndRewardsManager rewardsManager;
    public GameObject DialogOverlay;
    public GameObject EnergyDepletedDialog;
    public GameObject EnergyRestoredDialog;
    void Awake()
    {
        // Only the first instance is kept in Instance; later ones stay alive but are not reachable
        // through it.
        if (Instance == null)
        {
            Instance = this;
        }
    }	

    public void ShowEnergyDepletedDialog()
	{
		DialogOverlay.SetActive (true);
		EnergyDepletedDialog.SetActive (true);
	}

	public void RestoreEnergyByRunes()
    {
        // Without a PlayerManager the call does nothing; with no runes it only plays the error
        // sound.
        if (PlayerManager.use)
		{
			if (PlayerManager.use.playerData.runes > 0)
			{
                if (SoundManager.Instance)
                {
                    SoundManager.Instance.PlayButtonClick();
                }
				PlayerManager.use.playerData.runes--;
				if( PlayerManager.use.playerData.runes < 0 ) PlayerManager.use.playerData.runes = 0;
				SetEnergyToMax();	
			}
            else
            {
                if (SoundManager.Instance)
                {
                    SoundManager.Instance.PlayButtonErrorClick();
                }
            }
		}

    }

	public void RestoreEnergyByVideoAds()
    {
		rewardsManager.ShowEnergyRefillAd ();
		DialogOverlay.SetActive (false);
    }

	public void OnVideoAdRewardsComplete()
	{
		SetEnergyToMax ();
	}

    void SetEnergyToMax()
    {
        // Sets energy to the maximum, marks player data dirty, saves it, then shows the restored
        // dialog.
        PlayerManager.use.playerData.energy = SevenConstants.MAX_ENERGY_ALLOWED;
        PlayerManager.use.isPlayerDataDirty = true;
        PlayerManager.use.SavePlayerData();
		EnergyRestoredDialog.SetActive (true);
    }

}
