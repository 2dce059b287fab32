// Stand-in for DOTween: Tween, the base of tweeners and sequences.
namespace DG.Tweening
{
	public abstract class Tween
	{
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;

		/// <summary>Seconds from start to end.</summary>
		internal float duration;

		/// <summary>Seconds played so far.</summary>
		internal float position;

		internal bool isComplete;

		/// <summary>Time differences below this count as none (frame times add up in floats).</summary>
		internal const float Epsilon = 1e-4f;

		/// <summary>True when an object the tween animates has been destroyed.</summary>
		internal abstract bool HasLostTarget();

		/// <summary>
		/// Moves the tween to the given time since its start; at or past its duration it
		/// completes and runs its OnComplete callback once.
		/// </summary>
		internal void Goto(float time)
		{
			if (isComplete) return;

			bool ends = time >= duration - Epsilon;
			if (ends)
			{
				time = duration;
			}
			position = time;
			Apply(time);

			if (ends)
			{
				isComplete = true;
				if (onComplete != null) onComplete();
			}
		}

		/// <summary>Sets what the tween animates to its state at the given time.</summary>
		internal abstract void Apply(float time);

		/// <summary>Eased progress for a linear progress t in 0..1.</summary>
		internal float Evaluate(float t)
		{
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InExpo:
					return (t <= 0f) ? 0f : (float)System.Math.Pow(2, 10 * (t - 1));
				case Ease.OutExpo:
					return (t >= 1f) ? 1f : 1f - (float)System.Math.Pow(2, -10 * t);
				default:
					return 1f - (1f - t) * (1f - t);
			}
		}
	}
}
