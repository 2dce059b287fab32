/*
 * A Unity component whose constructor and Start method contain no code.
 */
using UnityEngine;

public class CameraSequenceManager : MonoBehaviour {
	
	// Constructor
	public CameraSequenceManager() {
	}
	

	void Start () {
	}
}
