// Stand-in for Holoville.HOTween.Core.TweenDelegate (HOTween 1.x tween library): the callback types.
namespace Holoville.HOTween.Core.TweenDelegate
{
	public delegate void TweenCallback();

	public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
}
