/*
 * A follow camera that, in FixedUpdate, eases toward a point _height above and _distance behind
 * _target in the target's local frame while turning to face it. doShake jitters the local position
 * around a saved rest position and suspends following until the shake runs out and the rest
 * position is restored. doRetarget waits one second, follows another object for 1.5 seconds, and
 * then switches back to the previous target.
 */
using UnityEngine;
using System.Collections;

public class SevenCamera : MonoBehaviour {
	
	public Transform _target;
	public float _distance =8.0f;
	public float _height = 2.0f;
	public float _damping = 20.0f;
	public float _rotationDamping = 10.0f;
	public Transform camTransform;
	public float shake = 0.0f;
	public float decreaseFactor = 1;

	private Vector3 originalPos;
	private float shakeAmount = 0.1f;
	private bool isShaking;
	private Transform oldTarget;
	public bool isRetargeting;

	private int graphicSettingValue;
	
	void Awake()
	{
		if (camTransform == null)
		{
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}
		
	}
	
	
	void OnEnable()
	{
		originalPos = camTransform.localPosition;
	}


	void Start() {
		ApplyGraphicSettings();
	}

	private void ApplyGraphicSettings() {

		// The graphic setting defaults to 1 when nothing has been stored.
		graphicSettingValue = PlayerPrefs.GetInt(SevenConstants.SETTING_GRAPHIC_QUALITY_TOGGLE, 1);
	}

	public void doShake(float val) {
		// Ignoring calls while a shake is running keeps the saved rest position from being
		// overwritten by an already jittered one.
		if (isShaking) return;
		
		originalPos = camTransform.localPosition;
		shake = val;
		isShaking = true;
	}		
	
	void Update ()
	{
		if (shake > 0)
		{
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			// With decreaseFactor 1, a shake of 0.5 lasts about half a second of scaled time.
			shake -= Time.deltaTime * decreaseFactor;
		}
		else if (isShaking) {
			shake = 0.0f;
			camTransform.localPosition = originalPos;
			isShaking=false;
		}
	}

	public void doRetarget(GameObject target) {
		// A retarget in progress blocks new ones, so the target saved in oldTarget is always the
		// one that was set before the first call.
		if (isRetargeting) {
			return;
		}

		if (!isRetargeting) isRetargeting=true;

		StopCoroutine("retargetDelay");
		StartCoroutine(retargetDelay(target));
	}


	IEnumerator retargetDelay (GameObject target) {

		yield return new WaitForSeconds(1f);

		oldTarget = _target;
		_target = target.transform;
		
		yield return new WaitForSeconds(1.5f);
		
		_target = oldTarget;
		isRetargeting = false;
	}
	
	void FixedUpdate ()
	{
		if (_target && !isShaking ){			
			
			Vector3 wantedPosition = _target.TransformPoint(0, _height, -_distance);
			// Inside FixedUpdate, Time.deltaTime returns the fixed step. At a step of 0.02 with
			// _damping 20, the factor is 0.4, so each step closes 40% of the remaining gap.
			transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * _damping);
			
			Quaternion wantedRotation = Quaternion.LookRotation(_target.position - transform.position, _target.up);
			transform.rotation = Quaternion.Slerp (transform.rotation, wantedRotation, Time.deltaTime * _rotationDamping);
		}
		
	}
}
