// Stand-in for Holoville.HOTween.Core.Easing.Expo (HOTween 1.x tween library): the exponential ease in.
using System;

namespace Holoville.HOTween.Core.Easing
{
	public static class Expo
	{
		public static float EaseIn(float time, float startValue, float changeValue, float duration)
		{
			if (time == 0f) return startValue;
			return changeValue * (float)Math.Pow(2, 10 * (time / duration - 1)) + startValue;
		}
	}
}
