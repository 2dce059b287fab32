// Stand-in for uGUI (UnityEngine.UI): Graphic, the base of drawn UI elements (colour).
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		private Color mColor = Color.white;

		public Color color
		{
			get { return mColor; }
			set { mColor = value; }
		}
	}
}
