// Stand-in for DOTween: Tweener, a tween of one value of one target from its start value to an end value.
using System;

namespace DG.Tweening
{
	public class Tweener : Tween
	{
		private readonly UnityEngine.Object target;
		private readonly Action startup;
		private readonly Action<float> setter;
		private bool hasStarted;

		/// <summary>
		/// startup reads the start value when the tween begins playing; setter receives the eased
		/// progress 0..1.
		/// </summary>
		internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> setter)
		{
			this.target = target;
			this.duration = duration;
			this.startup = startup;
			this.setter = setter;
		}

		internal override bool HasLostTarget()
		{
			return target == null;
		}

		internal override void Apply(float time)
		{
			if (!hasStarted)
			{
				hasStarted = true;
				startup();
			}
			float t = (duration > 0f) ? time / duration : 1f;
			setter(t >= 1f ? 1f : Evaluate(t));
		}
	}
}
