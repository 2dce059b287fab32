// Stand-in for the Unity engine: AudioSource, plays a clip by printing "[sound] <clip name>".
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }

		public void Play()
		{
			Sound(clip);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Sound(clip);
		}

		// Heard only with a clip, not muted, and the listener's volume above 0.
		void Sound(AudioClip sound)
		{
			if (sound == null || mute || AudioListener.volume <= 0f) return;
			Engine.Print("[sound] " + sound.name);
		}
	}
}
