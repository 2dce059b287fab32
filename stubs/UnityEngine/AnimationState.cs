// Stand-in for the Unity engine: AnimationState, one named clip of an Animation (art is blank).
namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal bool m_playing;

		internal AnimationState(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public string name { get; set; }
		public float length { get; internal set; }
		public WrapMode wrapMode { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }

		internal AnimationState Copy()
		{
			AnimationState copy = new AnimationState(name, length);
			copy.wrapMode = wrapMode;
			copy.speed = speed;
			return copy;
		}
	}
}
