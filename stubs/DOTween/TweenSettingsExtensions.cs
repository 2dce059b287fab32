// Stand-in for DOTween: TweenSettingsExtensions, the chained settings of tweens and sequences.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		/// <summary>Adds the tween at the end of the sequence.</summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Add(s.duration, t);
			return s;
		}

		/// <summary>Adds the tween at the given time of the sequence.</summary>
		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			s.Add(atPosition, t);
			return s;
		}

		/// <summary>Sets the callback run once when the tween ends.</summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}
	}
}
