// Stand-in for Holoville.HOTween.EaseType (HOTween 1.x tween library): the ease curves in use; EaseOutQuad is the default.
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseOutQuad,
		EaseInExpo,
		EaseInBack,
		EaseOutBack
	}
}
