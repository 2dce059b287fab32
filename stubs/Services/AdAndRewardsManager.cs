// Stand-in for the ad network: AdAndRewardsManager, the rewarded-video ads (no network; every ad completes at once).
using System;
using UnityEngine;

/// <summary>
/// No ad is shown: each request counts as a fully watched video and its reward is delivered at once.
/// </summary>
public class AdAndRewardsManager : MonoBehaviour
{
	public event Action onDoubleRewardAdComplete;

	/// <summary>
	/// Refills the energy through InGameEnergyManager.OnVideoAdRewardsComplete.
	/// </summary>
	public void ShowEnergyRefillAd()
	{
		Engine.Print("[ads] energy refill ad completed");
		InGameEnergyManager energyManager = InGameEnergyManager.Instance;
		if (energyManager == null)
		{
			energyManager = FindObjectOfType<InGameEnergyManager>();
		}
		if (energyManager != null)
		{
			energyManager.OnVideoAdRewardsComplete();
		}
	}

	/// <summary>
	/// The stage-clear button's call: raises onDoubleRewardAdComplete.
	/// </summary>
	public void ShowDoubleRewardAd()
	{
		Engine.Print("[ads] double reward ad completed");
		Action handlers = onDoubleRewardAdComplete;
		if (handlers != null)
		{
			handlers();
		}
	}
}
