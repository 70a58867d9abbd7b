// Stand-in for Holoville.HOTween.Core.Easing.Back (HOTween 1.x tween library): the eases that overshoot by 'overshoot' (1.70158 by default).
namespace Holoville.HOTween.Core.Easing
{
	public static class Back
	{
		public static float EaseIn(float time, float startValue, float changeValue, float duration, float overshoot)
		{
			time /= duration;
			return changeValue * time * time * ((overshoot + 1f) * time - overshoot) + startValue;
		}

		public static float EaseOut(float time, float startValue, float changeValue, float duration, float overshoot)
		{
			time = time / duration - 1f;
			return changeValue * (time * time * ((overshoot + 1f) * time + overshoot) + 1f) + startValue;
		}
	}
}
