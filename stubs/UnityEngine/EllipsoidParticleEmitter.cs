// Stand-in for the Unity engine: EllipsoidParticleEmitter, the legacy emitter the game looks up by name.
namespace UnityEngine
{
	public class EllipsoidParticleEmitter : ParticleEmitter
	{
	}
}
