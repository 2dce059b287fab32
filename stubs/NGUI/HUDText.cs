// Stand-in for NGUI HUD Text: HUDText, floating texts over a character (kept and printed).
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	/// <summary>Every text shown so far, oldest first.</summary>
	public List<string> Shown = new List<string>();

	/// <summary>
	/// Shows a text for stayDuration seconds before it floats away. A number is shown with its sign
	/// ("+12", "-3") and a zero is not shown, as HUDText does; anything else is shown as its text.
	/// </summary>
	public void Add(object obj, Color c, float stayDuration)
	{
		string text;
		if (obj is float || obj is int)
		{
			float val = (obj is float) ? (float)obj : (int)obj;
			if (val == 0f) return;
			int rounded = Mathf.RoundToInt(val);
			text = (val < 0f) ? rounded.ToString() : "+" + rounded;
		}
		else
		{
			text = obj.ToString();
		}

		Shown.Add(text);
		Engine.Print("[hud] " + gameObject.name + ": " + text);
	}
}
