// Stand-in for Holoville.HOTween.Core.Easing.Quad (HOTween 1.x tween library): the quadratic ease out.
namespace Holoville.HOTween.Core.Easing
{
	public static class Quad
	{
		public static float EaseOut(float time, float startValue, float changeValue, float duration)
		{
			time /= duration;
			return -changeValue * time * (time - 2f) + startValue;
		}
	}
}
