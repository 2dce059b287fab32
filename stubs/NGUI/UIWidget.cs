// Stand-in for NGUI: UIWidget, the base of every drawn NGUI element (colour and alpha).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	private Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>The colour's alpha channel.</summary>
	public float alpha
	{
		get { return mColor.a; }
		set { mColor = new Color(mColor.r, mColor.g, mColor.b, value); }
	}
}
