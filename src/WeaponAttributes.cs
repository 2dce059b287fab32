using UnityEngine;

/// <summary>
/// The trail look of a weapon model, passed on by WeaponManager when the weapon is mounted.
/// </summary>
public class WeaponAttributes : MonoBehaviour
{
	public float trailHeight = 1f;
	public Color startColor = Color.white;
	public Color endColor = Color.white;
}
