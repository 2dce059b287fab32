// Stand-in for the Unity engine: LightShadowResolution, a light's shadow map size.
namespace UnityEngine
{
	public enum LightShadowResolution
	{
		FromQualitySettings = -1,
		Low = 0
	}
}
