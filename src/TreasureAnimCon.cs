using UnityEngine;

/// <summary>
/// Exposes the UI parent of treasure drop tokens globally; the last one to wake wins.
/// </summary>
public class TreasureAnimCon : MonoBehaviour
{
	public static GameObject go;
	
	void Awake()
	{
		go = gameObject;
	}
}
