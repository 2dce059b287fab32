// Stand-in for TouchScript: PressGesture, a finger put down.
namespace TouchScript.Gestures
{
	public class PressGesture : Gesture
	{
	}
}
