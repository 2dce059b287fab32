// Stand-in for DOTween: DOTween, creates sequences and moves every playing tween each frame in scaled time.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		private static readonly List<Tween> playing = new List<Tween>();

		static DOTween()
		{
			Engine.FrameUpdate += Update;
			Engine.Resetting += () => { playing.Clear(); };
		}

		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			Add(s);
			return s;
		}

		/// <summary>Starts playing a new tween from the next frame update.</summary>
		internal static void Add(Tween tween)
		{
			playing.Add(tween);
		}

		/// <summary>Takes a tween out of the frame update (it now belongs to a sequence).</summary>
		internal static void Remove(Tween tween)
		{
			playing.Remove(tween);
		}

		/// <summary>
		/// Advances every playing tween by the frame's scaled delta time. A tween whose target has
		/// been destroyed is dropped without its callback.
		/// </summary>
		private static void Update()
		{
			Tween[] tweens = playing.ToArray();
			for (int i = 0; i < tweens.Length; i++)
			{
				Tween tween = tweens[i];
				if (!playing.Contains(tween)) continue;

				if (tween.HasLostTarget())
				{
					playing.Remove(tween);
					continue;
				}

				tween.Goto(tween.position + Time.deltaTime);
				if (tween.isComplete)
				{
					playing.Remove(tween);
				}
			}
		}
	}
}
