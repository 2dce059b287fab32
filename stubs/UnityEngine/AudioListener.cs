// Stand-in for the Unity engine: AudioListener, the ears; its static volume mutes everything at 0.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
