/*
 * Min and max corner vectors; the joystick clamps its dragged graphic between them.
 */
using UnityEngine;

public class Boundary {

	public Vector2 min = Vector2.zero;
	public Vector2 max = Vector2.zero;

}
