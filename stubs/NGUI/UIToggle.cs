// Stand-in for NGUI: UIToggle, a checkbox (its change handlers are called by the host).
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	private bool mValue;

	public bool value
	{
		get { return mValue; }
		set { mValue = value; }
	}
}
