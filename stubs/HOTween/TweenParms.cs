// Stand-in for Holoville.HOTween.TweenParms (HOTween 1.x tween library): the fluent settings of a tween.
using System.Collections.Generic;
using Holoville.HOTween.Core.TweenDelegate;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal List<string> propNames = new List<string>();
		internal List<object> propValues = new List<object>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal TweenCallback onComplete;
		internal TweenCallbackWParms onCompleteWParms;
		internal bool autoKill = true;

		public TweenParms Prop(string p_propName, object p_endVal)
		{
			propNames.Add(p_propName);
			propValues.Add(p_endVal);
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}

		public TweenParms Loops(int p_loops, LoopType p_loopType)
		{
			loops = p_loops;
			loopType = p_loopType;
			return this;
		}

		public TweenParms OnComplete(TweenCallback p_function)
		{
			onComplete = p_function;
			return this;
		}

		/// <summary>
		/// The id is dropped in this stub, unlike HOTween, which keeps it so tweens can be found
		/// and controlled by id.
		/// </summary>
		public TweenParms Id(string p_id)
		{
			return this;
		}

		public TweenParms AutoKill(bool p_active)
		{
			autoKill = p_active;
			return this;
		}
	}
}
