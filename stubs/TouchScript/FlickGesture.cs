// Stand-in for TouchScript: FlickGesture, a quick swipe with its screen vector.
using UnityEngine;

namespace TouchScript.Gestures
{
	public class FlickGesture : Gesture
	{
		/// <summary>Which flicks the gesture takes.</summary>
		public enum GestureDirection
		{
			Any,
			Horizontal,
			Vertical,
			Up,
		}

		private GestureDirection mDirection = GestureDirection.Any;
		private Vector2 mScreenFlickVector;

		public GestureDirection Direction
		{
			get { return mDirection; }
			set { mDirection = value; }
		}

		/// <summary>Swipe of the last flick in screen pixels.</summary>
		public Vector2 ScreenFlickVector
		{
			get { return mScreenFlickVector; }
		}

		/// <summary>
		/// Host hook: a flick by screenVector was made; a Horizontal gesture keeps only its x, a
		/// Vertical one only its y. Then the gesture is recognized.
		/// </summary>
		public void SimulateFlick(Vector2 screenVector)
		{
			if (mDirection == GestureDirection.Horizontal) screenVector = new Vector2(screenVector.x, 0f);
			else if (mDirection == GestureDirection.Vertical) screenVector = new Vector2(0f, screenVector.y);
			mScreenFlickVector = screenVector;
			SimulateRecognized();
		}
	}
}
