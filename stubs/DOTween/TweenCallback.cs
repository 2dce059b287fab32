// Stand-in for DOTween: TweenCallback, the delegate of tween callbacks.
namespace DG.Tweening
{
	public delegate void TweenCallback();
}
