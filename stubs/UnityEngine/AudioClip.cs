// Stand-in for the Unity engine: AudioClip, a named sound (no samples).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}
}
