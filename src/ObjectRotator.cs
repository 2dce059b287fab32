using UnityEngine;

public class ObjectRotator : MonoBehaviour {
	public float speed = 80f;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Only spins while the object has a child, so an emptied pickup holder stops rotating.
		if (transform.childCount>0) {
			// Scaled by deltaTime, so speed is in degrees per second: 80 gives about 1.5 turns a
			// second.
			transform.Rotate(Vector3.up*speed*Time.deltaTime);
		}		
	}
}
