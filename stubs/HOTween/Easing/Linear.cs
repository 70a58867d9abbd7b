// Stand-in for Holoville.HOTween.Core.Easing.Linear (HOTween 1.x tween library): the straight ease.
namespace Holoville.HOTween.Core.Easing
{
	public static class Linear
	{
		public static float EaseNone(float time, float startValue, float changeValue, float duration)
		{
			return changeValue * time / duration + startValue;
		}
	}
}
