// Stand-in for DOTween: Sequence, tweens played on one timeline (appended ones in order, inserted ones at their position).
using System.Collections.Generic;

namespace DG.Tweening
{
	public class Sequence : Tween
	{
		private readonly List<Tween> tweens = new List<Tween>();
		private readonly List<float> starts = new List<float>();

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		/// <summary>Places a tween at the given time; the sequence lasts until its last tween ends.</summary>
		internal void Add(float atPosition, Tween tween)
		{
			DOTween.Remove(tween);

			int index = tweens.Count;
			while (index > 0 && starts[index - 1] > atPosition)
			{
				index--;
			}
			tweens.Insert(index, tween);
			starts.Insert(index, atPosition);

			if (atPosition + tween.duration > duration)
			{
				duration = atPosition + tween.duration;
			}
		}

		internal override bool HasLostTarget()
		{
			for (int i = 0; i < tweens.Count; i++)
			{
				if (tweens[i].HasLostTarget()) return true;
			}
			return false;
		}

		/// <summary>Every tween that has started by this time is moved to its own time, in start order.</summary>
		internal override void Apply(float time)
		{
			for (int i = 0; i < tweens.Count; i++)
			{
				if (time >= starts[i] - Epsilon)
				{
					tweens[i].Goto(System.Math.Max(0f, time - starts[i]));
				}
			}
		}
	}
}
