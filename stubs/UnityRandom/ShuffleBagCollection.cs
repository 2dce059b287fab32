// Stand-in for the UnityRandom asset: URandom.ShuffleBagCollection, draws without replacement.
using System;
using System.Collections.Generic;

namespace URandom
{
	/// <summary>
	/// Items added with a count are drawn one at a time at random (UnityEngine.Random.Range) and not
	/// put back; once the bag is empty it is refilled with everything that was added.
	/// </summary>
	public class ShuffleBagCollection<T>
	{
		private readonly List<T> contents = new List<T>();
		private readonly List<T> remaining = new List<T>();

		public void Add(T item, int count)
		{
			for (int i = 0; i < count; i++)
			{
				contents.Add(item);
				remaining.Add(item);
			}
		}

		public T Next()
		{
			if (remaining.Count == 0)
			{
				if (contents.Count == 0)
				{
					throw new InvalidOperationException("ShuffleBagCollection: the bag is empty");
				}
				remaining.AddRange(contents);
			}
			int index = UnityEngine.Random.Range(0, remaining.Count);
			T item = remaining[index];
			int last = remaining.Count - 1;
			remaining[index] = remaining[last];
			remaining.RemoveAt(last);
			return item;
		}
	}
}
