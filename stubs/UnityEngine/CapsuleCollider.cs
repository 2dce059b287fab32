// Stand-in for the Unity engine: CapsuleCollider (its shape is not simulated).
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
	}
}
