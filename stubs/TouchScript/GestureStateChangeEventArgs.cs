// Stand-in for TouchScript: GestureStateChangeEventArgs, the new and previous state of a gesture.
using System;
using TouchScript.Gestures;

namespace TouchScript.Events
{
	public class GestureStateChangeEventArgs : EventArgs
	{
		private readonly Gesture.GestureState mState;
		private readonly Gesture.GestureState mPreviousState;

		public GestureStateChangeEventArgs(Gesture.GestureState state, Gesture.GestureState previousState)
		{
			mState = state;
			mPreviousState = previousState;
		}

		public Gesture.GestureState State
		{
			get { return mState; }
		}

		public Gesture.GestureState PreviousState
		{
			get { return mPreviousState; }
		}
	}
}
