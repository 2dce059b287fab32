// Stand-in for the Unity engine: Light, a light source (settings only; nothing is drawn).
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightShadows shadows { get; set; }
		public LightShadowResolution shadowResolution { get; set; } = LightShadowResolution.FromQualitySettings;
	}
}
