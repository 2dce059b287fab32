/*
 * When autoDestroy is set, destroys this GameObject particleLifeTime seconds after Start, through
 * a coroutine wait.
 */
using UnityEngine;
using System.Collections;

public class SParticleHandler : MonoBehaviour 
{
	public float particleLifeTime;
	public bool autoDestroy;
	
	// Use this for initialization
	void Start () {
		if(autoDestroy) {
			StartCoroutine(_autoDestroy());
		}
	}
	
    private IEnumerator _autoDestroy() {
        yield return new WaitForSeconds(particleLifeTime);

        Destroy(gameObject);
    }
	
	
}
