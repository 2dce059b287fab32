// Stand-in for the Unity engine: KeyCode, the keys the game and the host use (Unity's values).
namespace UnityEngine
{
	public enum KeyCode
	{
		A = 97,
		D = 100,
		S = 115,
		W = 119,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}
}
