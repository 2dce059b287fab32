// Stand-in for the Unity engine: Input, keys (and the axes they make) and touches fed by the host
// through Simulate*.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<KeyCode, bool>> s_pendingKeys = new List<KeyValuePair<KeyCode, bool>>();
		static readonly List<Touch> s_touches = new List<Touch>();
		static readonly List<Touch> s_pendingTouches = new List<Touch>();
		static readonly Dictionary<int, double> s_lastTapEnd = new Dictionary<int, double>();
		static readonly Dictionary<int, int> s_lastTapCount = new Dictionary<int, int>();
		const double TapWindow = 0.5;

		// A key goes down or up; seen from the next frame on (one change per key per frame).
		public static void SimulateKey(KeyCode key, bool down)
		{
			s_pendingKeys.Add(new KeyValuePair<KeyCode, bool>(key, down));
		}

		// A finger begins, moves, rests, ends or is cancelled at a screen position; seen from the next
		// frame on. A Began touch is Stationary the frame after; an Ended/Canceled one is gone after a frame.
		public static void SimulateTouch(int fingerId, TouchPhase phase, Vector2 position)
		{
			Touch touch = new Touch();
			touch.fingerId = fingerId;
			touch.phase = phase;
			touch.position = position;
			s_pendingTouches.Add(touch);
		}

		public static bool GetKey(KeyCode key)
		{
			return s_held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_down.Contains(key);
		}

		// The default "Horizontal" and "Vertical" axes from the held keys, without smoothing.
		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal")
				return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f);
			if (axisName == "Vertical")
				return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1f : 0f);
			return 0f;
		}

		public static int touchCount { get { return s_touches.Count; } }

		public static Touch GetTouch(int index)
		{
			return s_touches[index];
		}

		internal static void BeginFrame()
		{
			s_down.Clear();
			s_up.Clear();
			HashSet<KeyCode> changed = new HashSet<KeyCode>();
			for (int i = 0; i < s_pendingKeys.Count; i++)
			{
				KeyValuePair<KeyCode, bool> e = s_pendingKeys[i];
				if (changed.Contains(e.Key)) continue;
				s_pendingKeys.RemoveAt(i--);
				if (e.Value && !s_held.Contains(e.Key))
				{
					s_held.Add(e.Key);
					s_down.Add(e.Key);
					changed.Add(e.Key);
				}
				else if (!e.Value && s_held.Contains(e.Key))
				{
					s_held.Remove(e.Key);
					s_up.Add(e.Key);
					changed.Add(e.Key);
				}
			}

			for (int i = s_touches.Count - 1; i >= 0; i--)
			{
				Touch t = s_touches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					s_touches.RemoveAt(i);
				}
				else
				{
					t.phase = TouchPhase.Stationary;
					t.deltaPosition = Vector2.zero;
					s_touches[i] = t;
				}
			}
			HashSet<int> touched = new HashSet<int>();
			for (int i = 0; i < s_pendingTouches.Count; i++)
			{
				Touch e = s_pendingTouches[i];
				if (touched.Contains(e.fingerId)) continue;
				s_pendingTouches.RemoveAt(i--);
				touched.Add(e.fingerId);
				ApplyTouch(e);
			}
		}

		static void ApplyTouch(Touch e)
		{
			int index = s_touches.FindIndex(t => t.fingerId == e.fingerId);
			if (e.phase == TouchPhase.Began)
			{
				double lastEnd;
				int count = 1;
				if (s_lastTapEnd.TryGetValue(e.fingerId, out lastEnd) && Time.s_unscaledTime - lastEnd <= TapWindow) count = s_lastTapCount[e.fingerId] + 1;
				e.tapCount = count;
				e.deltaPosition = Vector2.zero;
				if (index >= 0) s_touches[index] = e;
				else s_touches.Add(e);
				return;
			}
			if (index < 0) return;
			Touch touch = s_touches[index];
			touch.deltaPosition = e.position - touch.position;
			touch.position = e.position;
			touch.phase = e.phase;
			s_touches[index] = touch;
			if (e.phase == TouchPhase.Ended)
			{
				s_lastTapEnd[e.fingerId] = Time.s_unscaledTime;
				s_lastTapCount[e.fingerId] = touch.tapCount;
			}
		}

		internal static void Clear()
		{
			s_held.Clear();
			s_down.Clear();
			s_up.Clear();
			s_pendingKeys.Clear();
			s_touches.Clear();
			s_pendingTouches.Clear();
			s_lastTapEnd.Clear();
			s_lastTapCount.Clear();
		}
	}
}
