// Stand-in for the Unity engine: GUITexture, a legacy screen-space image placed by pixelInset.
namespace UnityEngine
{
	public class GUITexture : Behaviour
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
		public Texture texture { get; set; }

		// Whether a screen position lies on the image.
		public bool HitTest(Vector3 screenPosition)
		{
			return pixelInset.Contains(screenPosition);
		}
	}
}
