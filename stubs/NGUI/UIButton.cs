// Stand-in for NGUI: UIButton, a clickable button with its resting colour.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	private bool mIsEnabled = true;
	private Color mDefaultColor = Color.white;

	/// <summary>False while the button does not take clicks.</summary>
	public bool isEnabled
	{
		get { return mIsEnabled; }
		set { mIsEnabled = value; }
	}

	/// <summary>Colour of the button when it is not hovered or pressed.</summary>
	public Color defaultColor
	{
		get { return mDefaultColor; }
		set { mDefaultColor = value; }
	}
}
