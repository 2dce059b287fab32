// Stand-in for the Unity engine: SphereCollider (its shape is not simulated).
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
	}
}
