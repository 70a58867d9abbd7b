// Stand-in for Holoville.HOTween.TweenType (HOTween 1.x tween library): To tweens from the current to the given values, From the other way.
namespace Holoville.HOTween
{
	public enum TweenType
	{
		To,
		From
	}
}
