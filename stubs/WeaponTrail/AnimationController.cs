// Stand-in for the Pocket RPG weapon-trail scripts: AnimationController, which plays the hero's clips and drives its trails.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays clips on the legacy Animation of this GameObject (or of its first child that has one) and
/// advances the weapon trails by the delta time it is given each frame.
/// </summary>
public class AnimationController : MonoBehaviour
{
	public float deltaTime;

	private readonly List<WeaponTrail> trails = new List<WeaponTrail>();

	public void AddTrail(WeaponTrail trail)
	{
		if (trail != null && !trails.Contains(trail))
		{
			trails.Add(trail);
		}
	}

	public void PlayAnimation(AnimationState animation)
	{
		Animation target = TargetAnimation();
		if (target != null)
		{
			target.Play(animation.name);
		}
	}

	public void CrossfadeAnimation(AnimationState animation, float crossfadeTime)
	{
		Animation target = TargetAnimation();
		if (target != null)
		{
			target.CrossFade(animation.name, crossfadeTime);
		}
	}

	public void SetDeltaTime(float deltaTime)
	{
		this.deltaTime = deltaTime;
		for (int i = 0; i < trails.Count; i++)
		{
			if (trails[i] != null)
			{
				trails[i].Advance(deltaTime);
			}
		}
	}

	private Animation TargetAnimation()
	{
		Animation target = GetComponent<Animation>();
		if (target == null)
		{
			target = GetComponentInChildren<Animation>();
		}
		return target;
	}
}
