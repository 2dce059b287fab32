// Stand-in for DOTween: Ease, the easing curves a tween can use.
namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		OutQuad,
		InExpo,
		OutExpo,
	}
}
