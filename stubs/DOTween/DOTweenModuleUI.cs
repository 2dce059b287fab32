// Stand-in for DOTween: DOTweenModuleUI, the tween shortcuts for uGUI images.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTweenModuleUI
	{
		/// <summary>Tweens the image's alpha to endValue.</summary>
		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			float start = 0f;
			Tweener t = new Tweener(target, duration,
				() => { start = target.color.a; },
				p =>
				{
					Color c = target.color;
					target.color = new Color(c.r, c.g, c.b, start + (endValue - start) * p);
				});
			DOTween.Add(t);
			return t;
		}

		/// <summary>Tweens the image's fill amount to endValue (0..1).</summary>
		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			endValue = Mathf.Clamp01(endValue);
			float start = 0f;
			Tweener t = new Tweener(target, duration,
				() => { start = target.fillAmount; },
				p => { target.fillAmount = start + (endValue - start) * p; });
			DOTween.Add(t);
			return t;
		}
	}
}
