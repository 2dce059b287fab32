using UnityEngine;

/// <summary>
/// A body held by a planet's FauxGravityAttractor. WarriorScript and the enemy scripts derive from
/// it and declare their own FixedUpdate, which hides this one and calls Attract itself; a plain
/// body (projectile, drop) is attracted here every physics step.
/// </summary>
public class FauxGravityBody : MonoBehaviour
{
	public FauxGravityAttractor m_Attractor;
	
	void FixedUpdate()
	{
		if(m_Attractor != null)
		{
			m_Attractor.Attract(this);
		}
	}
}
