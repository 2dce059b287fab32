// Stand-in for the Unity engine: Rigidbody, a body the physics step moves by its velocity (no gravity).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		// Linear drag: each physics step keeps (1 - drag * dt) of the velocity.
		public float drag { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool detectCollisions { get; set; } = true;

		// A continuous force over one physics step: velocity += force * fixedDeltaTime / mass.
		public void AddForce(Vector3 force)
		{
			if (isKinematic) return;
			velocity += force * (Time.fixedDeltaTime / mass);
		}
	}
}
