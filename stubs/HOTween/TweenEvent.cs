// Stand-in for Holoville.HOTween.TweenEvent (HOTween 1.x tween library): what a callback with parameters receives.
namespace Holoville.HOTween
{
	public class TweenEvent
	{
	}
}
