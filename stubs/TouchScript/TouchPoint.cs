// Stand-in for TouchScript: TouchPoint, one finger on the screen.
using UnityEngine;

namespace TouchScript
{
	public class TouchPoint
	{
		private readonly int mId;
		private readonly Vector2 mPosition;

		public int Id
		{
			get { return mId; }
		}

		/// <summary>Screen position in pixels.</summary>
		public Vector2 Position
		{
			get { return mPosition; }
		}
	}
}
