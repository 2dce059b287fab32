// Stand-in for TouchScript: Gesture, the base of the touch gestures (the host recognizes them).
using System;
using TouchScript.Events;
using UnityEngine;

namespace TouchScript.Gestures
{
	public abstract class Gesture : MonoBehaviour
	{
		public enum GestureState
		{
			Possible,
			Began,
			Changed,
			Ended,
			Cancelled,
			Failed,
			Recognized,
		}

		private GestureState mState = GestureState.Possible;

		public GestureState State
		{
			get { return mState; }
		}

		/// <summary>Raised on every change of State.</summary>
		public event EventHandler<GestureStateChangeEventArgs> StateChanged;

		/// <summary>Host hook: the gesture was made; State becomes Recognized and StateChanged is raised.</summary>
		public void SimulateRecognized()
		{
			GestureState previous = mState;
			mState = GestureState.Recognized;
			if (StateChanged != null)
			{
				StateChanged(this, new GestureStateChangeEventArgs(mState, previous));
			}
		}
	}
}
