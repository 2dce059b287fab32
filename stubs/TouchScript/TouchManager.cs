// Stand-in for TouchScript: TouchManager, the scene's touch input manager.
using UnityEngine;

namespace TouchScript
{
	public class TouchManager : MonoBehaviour
	{
		private static TouchManager mInstance;

		/// <summary>The scene's manager, or null when the scene has none.</summary>
		public static TouchManager Instance
		{
			get { return mInstance; }
		}

		void Awake()
		{
			if (mInstance == null) mInstance = this;
		}

		void OnDestroy()
		{
			if (mInstance == this) mInstance = null;
		}
	}
}
