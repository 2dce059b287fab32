using UnityEngine;

/// <summary>
/// A skill button; WarriorScript fills cooldownSprite from 0 to 1 over the skill's cooldown.
/// </summary>
public class UIBtnAction : MonoBehaviour
{
	public UI2DSprite cooldownSprite;
}
