// Stand-in for NGUI HUD Text: UIFollowTarget, keeps a HUD element over a world object.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	/// <summary>World object this element follows; its position is copied after every frame.</summary>
	public Transform target;

	void LateUpdate()
	{
		if (target != null)
		{
			transform.position = target.position;
		}
	}
}
