// Stand-in for the Unity engine: Camera, a view (a placeholder; nothing is drawn).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.s_objects)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled) return camera;
				}
				return null;
			}
		}
	}
}
