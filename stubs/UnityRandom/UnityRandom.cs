// Stand-in for the UnityRandom asset: UnityRandom, the maker of weighted shuffle bags.
using System.Collections.Generic;
using URandom;

/// <summary>
/// Draws come from UnityEngine.Random, so UnityEngine.Random.InitState makes them repeatable.
/// </summary>
public class UnityRandom
{
	public UnityRandom()
	{
	}

	/// <summary>
	/// A bag holding each key as many times as its weight; Next() is then a weighted draw.
	/// </summary>
	public ShuffleBagCollection<float> ShuffleBag(Dictionary<float, int> dict)
	{
		ShuffleBagCollection<float> bag = new ShuffleBagCollection<float>();
		foreach (KeyValuePair<float, int> entry in dict)
		{
			bag.Add(entry.Key, entry.Value);
		}
		return bag;
	}
}
