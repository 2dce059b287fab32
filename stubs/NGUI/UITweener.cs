// Stand-in for NGUI: UITweener, the base of the NGUI tweens (a factor 0..1 moved over scaled time).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>Seconds from one end to the other.</summary>
	public float duration = 1f;

	private float mFactor;
	private float mDirection = 1f;

	/// <summary>
	/// Moves the factor toward the end of the current direction; the tween disables itself once it
	/// has reached that end, as NGUI's does (within the 1e-4 s that WaitForSeconds also allows, so
	/// a wait as long as the tween finds it ended).
	/// </summary>
	protected virtual void Update()
	{
		mFactor += (duration > 0f) ? mDirection * Time.deltaTime / duration : mDirection;

		if (duration <= 0f || (mDirection > 0f ? 1f - mFactor : mFactor) * duration < 1e-4f)
		{
			mFactor = mDirection > 0f ? 1f : 0f;
			OnUpdate(mFactor);
			enabled = false;
		}
		else
		{
			OnUpdate(mFactor);
		}
	}

	/// <summary>Plays from the current factor toward 1 (forward) or 0 (back).</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		OnUpdate(mFactor);
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Jumps to the start of the last played direction.</summary>
	public void ResetToBeginning()
	{
		mFactor = (mDirection < 0f) ? 1f : 0f;
		OnUpdate(mFactor);
	}

	/// <summary>Applies the tween at the given factor.</summary>
	protected abstract void OnUpdate(float factor);
}
