// Stand-in for the Unity engine: ParticleEmitter, a legacy particle source (settings only).
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
	}
}
