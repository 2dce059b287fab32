using UnityEngine;

/// <summary>
/// A planet: pulls bodies toward its centre and stands them up on its surface.
/// </summary>
public class FauxGravityAttractor : MonoBehaviour
{
	/// <summary>
	/// Negative pulls toward the centre.
	/// </summary>
	public float gravity = -10f;
	/// <summary>
	/// Distance from the centre at which bodies rest on the ground (the planet's collider); 0 lets
	/// them fall freely.
	/// </summary>
	public float surfaceRadius = 0f;
	public float rotationSpeed = 50f;
	
	/// <summary>
	/// Called by each body every physics step.
	/// </summary>
	public void Attract(FauxGravityBody body)
	{
		Transform bodyTransform = body.transform;
		Vector3 offset = bodyTransform.position - transform.position;
		float distance = offset.magnitude;
		if(distance <= 0f)
		{
			return;
		}
		Vector3 gravityUp = offset * (1f / distance);
		
		Rigidbody rb = body.GetComponent<Rigidbody>();
		if(rb != null)
		{
			if(surfaceRadius > 0f && distance <= surfaceRadius + 0.001f)
			{
				// On the ground: keep the body on the surface and drop any speed into the ground.
				bodyTransform.position = transform.position + gravityUp * surfaceRadius;
				Vector3 v = rb.velocity;
				float intoGround = v.x * gravityUp.x + v.y * gravityUp.y + v.z * gravityUp.z;
				if(intoGround < 0f)
				{
					rb.velocity = v + gravityUp * -intoGround;
				}
			}
			else
			{
				rb.AddForce(gravityUp * gravity);
			}
		}
		
		// Turn the body so its up points away from the centre.
		Quaternion targetRotation = Quaternion.FromToRotation(bodyTransform.up, gravityUp) * bodyTransform.rotation;
		bodyTransform.rotation = Quaternion.Slerp(bodyTransform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
	}
}
