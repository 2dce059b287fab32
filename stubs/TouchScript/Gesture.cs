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
			Recognized,
		}

		private GestureState mState = GestureState.Possible;

		/// <summary>Raised on every change of State.</summary>
		public event EventHandler<GestureStateChangeEventArgs> StateChanged;

		/// <summary>Host hook: the gesture was made; State becomes Recognized and StateChanged is raised.</summary>
		public void SimulateRecognized()
		{
			SetState(GestureState.Recognized);
		}

		/// <summary>Host hook: the finger of a recognized gesture lifted; State goes back to Possible
		/// and StateChanged is raised.</summary>
		public void SimulateReset()
		{
			if (mState == GestureState.Recognized) SetState(GestureState.Possible);
		}

		private void SetState(GestureState state)
		{
			mState = state;
			if (StateChanged != null)
			{
				StateChanged(this, new GestureStateChangeEventArgs(mState));
			}
		}
	}
}
