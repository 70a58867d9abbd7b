// Stand-in for Holoville.HOTween.TweenEvent (HOTween 1.x tween library): what a callback with parameters receives.
namespace Holoville.HOTween
{
	public class TweenEvent
	{
		public Tweener tween { get; private set; }
		public object[] parms { get; private set; }

		internal TweenEvent(Tweener tween, object[] parms)
		{
			this.tween = tween;
			this.parms = parms;
		}
	}
}
