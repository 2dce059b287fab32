// Stand-in for DOTween: ShortcutExtensions, the tween shortcuts for transforms.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		private static System.Random shakeRandom = new System.Random(0);

		/// <summary>Rest scale of each transform that is being shaken, and how many shakes run on it.</summary>
		private static readonly Dictionary<Transform, Vector3> shakeOrigins = new Dictionary<Transform, Vector3>();
		private static readonly Dictionary<Transform, int> shakeCounts = new Dictionary<Transform, int>();

		static ShortcutExtensions()
		{
			Engine.Resetting += () =>
			{
				shakeRandom = new System.Random(0);
				shakeOrigins.Clear();
				shakeCounts.Clear();
			};
		}

		/// <summary>Tweens the local x position to endValue, rounded to whole units when snapping.</summary>
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float start = 0f;
			Tweener t = new Tweener(target, duration,
				() => { start = target.localPosition.x; },
				p =>
				{
					float x = start + (endValue - start) * p;
					Vector3 v = target.localPosition;
					target.localPosition = new Vector3(snapping ? Mathf.Round(x) : x, v.y, v.z);
				});
			DOTween.Add(t);
			return t;
		}

		/// <summary>Tweens the local y position to endValue, rounded to whole units when snapping.</summary>
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float start = 0f;
			Tweener t = new Tweener(target, duration,
				() => { start = target.localPosition.y; },
				p =>
				{
					float y = start + (endValue - start) * p;
					Vector3 v = target.localPosition;
					target.localPosition = new Vector3(v.x, snapping ? Mathf.Round(y) : y, v.z);
				});
			DOTween.Add(t);
			return t;
		}

		/// <summary>
		/// Shakes the scale: about vibrato shakes per second of up to strength, each the other way from
		/// the last with its direction varied by randomness (0..180) and smaller toward the end when
		/// fadeOut; it ends at the rest scale, also when shakes of the same transform overlap.
		/// </summary>
		public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
		{
			int steps = Mathf.Max(2, (int)(vibrato * duration));
			Vector3[] offsets = new Vector3[steps];
			float spread = Mathf.Clamp(randomness, 0f, 180f) / 180f;
			for (int i = 0; i < steps - 1; i++)
			{
				float sign = (i % 2 == 0) ? 1f : -1f;
				float size = strength * (fadeOut ? (float)(steps - 1 - i) / (steps - 1) : 1f);
				offsets[i] = new Vector3(
					sign + Jitter(spread),
					sign + Jitter(spread),
					sign + Jitter(spread)).normalized * size;
			}
			offsets[steps - 1] = Vector3.zero;

			Vector3 origin = Vector3.one;
			bool finished = false;
			Tweener t = new Tweener(target, duration,
				() =>
				{
					int count;
					shakeCounts.TryGetValue(target, out count);
					if (count == 0) shakeOrigins[target] = target.localScale;
					shakeCounts[target] = count + 1;
					origin = shakeOrigins[target];
				},
				p =>
				{
					int step = Mathf.Min(steps - 1, (int)(p * steps));
					if (p >= 1f) step = steps - 1;
					target.localScale = origin + offsets[step];
					if (p >= 1f && !finished)
					{
						finished = true;
						int count = shakeCounts[target] - 1;
						if (count <= 0)
						{
							shakeCounts.Remove(target);
							shakeOrigins.Remove(target);
						}
						else
						{
							shakeCounts[target] = count;
						}
					}
				});
			DOTween.Add(t);
			return t;
		}

		private static float Jitter(float spread)
		{
			return (float)(shakeRandom.NextDouble() * 2.0 - 1.0) * spread;
		}
	}
}
