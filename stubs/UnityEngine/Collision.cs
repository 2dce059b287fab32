// Stand-in for the Unity engine: Collision, what OnCollisionEnter/Exit receive about the other body.
namespace UnityEngine
{
	public class Collision
	{
		readonly Collider m_collider;

		internal Collision(Collider other)
		{
			m_collider = other;
		}

		public Rigidbody rigidbody { get { return m_collider.attachedRigidbody; } }

		// The other rigidbody's object if it has one, else the other collider's object.
		public GameObject gameObject
		{
			get
			{
				Rigidbody body = rigidbody;
				return body != null ? body.gameObject : m_collider.gameObject;
			}
		}
	}
}
