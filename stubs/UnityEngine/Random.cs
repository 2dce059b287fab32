// Stand-in for the Unity engine: Random, the engine's seeded random numbers.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static void InitState(int seed)
		{
			s_random = new System.Random(seed);
		}

		// A float from 0 to 1, both inclusive.
		public static float value
		{
			get { return (float)(s_random.Next(0, 16777217) / 16777216.0); }
		}

		// A float from minInclusive to maxInclusive.
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		// An int from minInclusive to maxExclusive - 1 (minInclusive when the range is empty).
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive) return minInclusive;
			return s_random.Next(minInclusive, maxExclusive);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}
}
