// Stand-in for HOTween's (HOTween 1.x tween library) TweenParms.OnComplete overload that takes a TweenEvent callback; an extension, so a parameterless anonymous method still picks the plain callback.
using Holoville.HOTween.Core.TweenDelegate;

namespace Holoville.HOTween
{
	public static class TweenParmsCallbacks
	{
		public static TweenParms OnComplete(this TweenParms parms, TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			parms.onCompleteWParms = p_function;
			return parms;
		}
	}
}
