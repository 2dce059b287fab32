using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene-wide pool keyed by prefab. pooledPrefabs[i] gets pooledAmounts[i] inactive copies at
/// Awake (1 when no amount is given).
/// </summary>
public class GenericObjectPooling : MonoBehaviour
{
	public static GenericObjectPooling instance;
	
	public List<GameObject> pooledPrefabs = new List<GameObject>();
	public List<int> pooledAmounts = new List<int>();
	/// <summary>
	/// When every copy of a pooled prefab is in use, a new one is made instead of returning null.
	/// </summary>
	public bool willGrow = false;
	
	private Dictionary<GameObject, List<GameObject>> pool = new Dictionary<GameObject, List<GameObject>>();
	
	void Awake()
	{
		instance = this;
		for(int i = 0; i < pooledPrefabs.Count; i++)
		{
			GameObject prefab = pooledPrefabs[i];
			if(prefab == null || pool.ContainsKey(prefab))
			{
				continue;
			}
			List<GameObject> copies = new List<GameObject>();
			pool.Add(prefab, copies);
			int amount = i < pooledAmounts.Count ? pooledAmounts[i] : 1;
			for(int j = 0; j < amount; j++)
			{
				copies.Add(createInactive(prefab));
			}
		}
	}
	
	/// <summary>
	/// The copy is made from an inactive prefab so it gets no messages until a caller activates it.
	/// </summary>
	private GameObject createInactive(GameObject prefab)
	{
		bool wasActive = prefab.activeSelf;
		prefab.SetActive(false);
		GameObject copy = Instantiate(prefab);
		prefab.SetActive(wasActive);
		return copy;
	}
	
	/// <summary>
	/// Returns an inactive copy of the prefab for the caller to place and activate, or null when
	/// the prefab is not pooled or none is free and the pool may not grow.
	/// </summary>
	public GameObject getPooledObject(GameObject prefab)
	{
		List<GameObject> copies;
		if(prefab == null || !pool.TryGetValue(prefab, out copies))
		{
			return null;
		}
		
		// Copies destroyed by their users are dropped.
		copies.RemoveAll(copy => copy == null);
		for(int i = 0; i < copies.Count; i++)
		{
			if(!copies[i].activeSelf)
			{
				return copies[i];
			}
		}
		
		if(willGrow)
		{
			GameObject copy = createInactive(prefab);
			copies.Add(copy);
			return copy;
		}
		return null;
	}
}
