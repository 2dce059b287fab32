// Stand-in for the Unity engine: Material, a surface's settings (its colour only).
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color { get; set; } = Color.white;

		internal Material()
		{
			name = "Default-Material";
		}
	}
}
