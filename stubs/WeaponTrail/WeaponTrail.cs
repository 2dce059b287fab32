// Stand-in for the Pocket RPG weapon-trail scripts: WeaponTrail, the swipe drawn behind the weapon.
using UnityEngine;

/// <summary>
/// Nothing is drawn; the trail keeps its settings and its length in seconds (trailTime), which
/// SetTime sets and then tweens linearly to timeToTweenTo at tweenSpeed seconds per second, and
/// which FadeOut brings to 0 over fadeTime. AnimationController advances it every frame.
/// </summary>
public class WeaponTrail : MonoBehaviour
{
	public bool drawTrails;
	public float height = 2f;
	public Color startColor = Color.white;
	public Color endColor = new Color(1f, 1f, 1f, 0f);

	public float trailTime;
	public float timeToTweenTo;
	public float tweenSpeed;

	public void SetTime(float trailTime, float timeToTweenTo, float tweenSpeed)
	{
		this.trailTime = trailTime;
		this.timeToTweenTo = timeToTweenTo;
		this.tweenSpeed = tweenSpeed;
	}

	public void FadeOut(float fadeTime)
	{
		timeToTweenTo = 0f;
		if (fadeTime > 0f)
		{
			tweenSpeed = trailTime / fadeTime;
		}
		else
		{
			trailTime = 0f;
			tweenSpeed = 0f;
		}
	}

	public void Advance(float deltaTime)
	{
		trailTime = Mathf.MoveTowards(trailTime, timeToTweenTo, tweenSpeed * deltaTime);
	}
}
