// Stand-in for TouchScript: TapGesture, a tap on the screen.
namespace TouchScript.Gestures
{
	public class TapGesture : Gesture
	{
	}
}
