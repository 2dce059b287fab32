// Stand-in for uGUI (UnityEngine.UI): Image, a picture element that can be drawn partly filled (the art is a blank placeholder).
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		private float mFillAmount = 1f;

		/// <summary>Filled part, 0 to 1.</summary>
		public float fillAmount
		{
			get { return mFillAmount; }
			set { mFillAmount = Mathf.Clamp01(value); }
		}
	}
}
