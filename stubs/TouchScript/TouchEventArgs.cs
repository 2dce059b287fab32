// Stand-in for TouchScript: TouchEventArgs, the fingers of a touch event.
using System;
using System.Collections.Generic;

namespace TouchScript.Events
{
	public class TouchEventArgs : EventArgs
	{
		private readonly IList<TouchPoint> mTouchPoints;

		public IList<TouchPoint> TouchPoints
		{
			get { return mTouchPoints; }
		}
	}
}
