// Stand-in for the Unity engine: Animation, the legacy clip player (clips have names and lengths only).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		// The clip last started with Play or CrossFade (null after Stop); for show and tests.
		public string CurrentClip { get; private set; }

		public WrapMode wrapMode { get; set; }

		// A clip not declared with AddClip is made on first use, one second long.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_states.TryGetValue(name, out state))
				{
					state = new AnimationState(name, 1f);
					state.wrapMode = wrapMode;
					m_states[name] = state;
				}
				return state;
			}
		}

		public void AddClip(string name, float length)
		{
			AnimationState state = this[name];
			state.length = length;
		}

		public bool IsPlaying(string name)
		{
			AnimationState state;
			return m_states.TryGetValue(name, out state) && state.m_playing;
		}

		// Stops the other clips; the named one starts from its beginning unless already playing.
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			foreach (AnimationState state in m_states.Values)
			{
				if (state != target) StopState(state);
			}
			if (!target.m_playing)
			{
				target.m_playing = true;
				target.time = 0f;
			}
			CurrentClip = animation;
			return true;
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState state in m_states.Values) StopState(state);
			CurrentClip = null;
		}

		static void StopState(AnimationState state)
		{
			state.m_playing = false;
			state.time = 0f;
		}

		// Moves the playing clips on; a Once/Default clip stops at its end.
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in m_states.Values)
			{
				if (!state.m_playing) continue;
				state.time += deltaTime * state.speed;
				WrapMode mode = state.wrapMode == WrapMode.Default ? wrapMode : state.wrapMode;
				if ((mode == WrapMode.Default || mode == WrapMode.Once) && state.time >= state.length) StopState(state);
			}
		}

		internal override void AfterClone(Component original)
		{
			m_states = new Dictionary<string, AnimationState>();
			foreach (AnimationState state in ((Animation)original).m_states.Values) m_states[state.name] = state.Copy();
			CurrentClip = null;
		}
	}
}
