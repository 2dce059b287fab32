// Stand-in for TouchScript: GestureStateChangeEventArgs, the new state of a gesture.
using System;
using TouchScript.Gestures;

namespace TouchScript.Events
{
	public class GestureStateChangeEventArgs : EventArgs
	{
		private readonly Gesture.GestureState mState;

		public GestureStateChangeEventArgs(Gesture.GestureState state)
		{
			mState = state;
		}

		public Gesture.GestureState State
		{
			get { return mState; }
		}
	}
}
