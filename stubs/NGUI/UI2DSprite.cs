// Stand-in for NGUI: UI2DSprite, a sprite widget that can be drawn partly filled.
using UnityEngine;

public class UI2DSprite : UIWidget
{
	private float mFillAmount = 1f;

	/// <summary>Filled part, 0 to 1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
