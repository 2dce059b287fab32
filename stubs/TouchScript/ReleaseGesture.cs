// Stand-in for TouchScript: ReleaseGesture, a finger lifted.
namespace TouchScript.Gestures
{
	public class ReleaseGesture : Gesture
	{
	}
}
