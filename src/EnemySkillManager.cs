using UnityEngine;

/// <summary>
/// The boss's helper: shows the skill effect during a skill animation.
/// </summary>
public class EnemySkillManager : MonoBehaviour
{
	public GameObject skillFX;
	
	public void ShowSkillFX()
	{
		if(skillFX)
		{
			// Turning it off first restarts the effect if it is still showing.
			skillFX.SetActive(false);
			skillFX.SetActive(true);
		}
	}
}
