// Stand-in for uGUI (UnityEngine.UI): Button, a clickable element (its click handlers are called by the host).
namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
	}
}
