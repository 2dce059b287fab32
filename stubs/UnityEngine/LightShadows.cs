// Stand-in for the Unity engine: LightShadows, a light's shadow kind.
namespace UnityEngine
{
	public enum LightShadows
	{
		Soft = 2
	}
}
