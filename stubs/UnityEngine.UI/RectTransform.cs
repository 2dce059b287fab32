// Stand-in for uGUI (UnityEngine): RectTransform, the Transform of a UI element (it takes the place of the object's Transform).
namespace UnityEngine
{
	public class RectTransform : Transform
	{
	}
}
