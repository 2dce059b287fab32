// Stand-in for NGUI: UICamera, the UI event camera (only the current input scheme is kept).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Controller,
	}

	/// <summary>Input scheme of the last UI event.</summary>
	public static ControlScheme currentScheme = ControlScheme.Mouse;

	static UICamera()
	{
		Engine.Resetting += () => { currentScheme = ControlScheme.Mouse; };
	}
}
