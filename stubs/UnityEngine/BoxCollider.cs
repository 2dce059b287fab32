// Stand-in for the Unity engine: BoxCollider (its shape is not simulated).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
	}
}
