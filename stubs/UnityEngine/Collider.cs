// Stand-in for the Unity engine: Collider, a shape that touches others (contacts are declared by the host).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger { get; set; }
		public bool enabled { get; set; } = true;

		// The Rigidbody on this object or on the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get { return gameObject.GetComponentInParent<Rigidbody>(); }
		}
	}
}
