// Stand-in for uGUI (UnityEngine.UI): Text, a text element.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		private string mText = "";

		public string text
		{
			get { return mText; }
			set { mText = value; }
		}
	}
}
