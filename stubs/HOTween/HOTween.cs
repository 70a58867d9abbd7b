// Stand-in for Holoville.HOTween.HOTween (HOTween 1.x tween library): creates, finds and kills tweens; a hidden runner object advances them every frame.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static HOTweenRunner runner;

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			return Add(new Tweener(p_target, TweenType.To, p_duration, p_parms));
		}

		public static Tweener From(object p_target, float p_duration, TweenParms p_parms)
		{
			return Add(new Tweener(p_target, TweenType.From, p_duration, p_parms));
		}

		public static int Kill(object p_target)
		{
			int count = 0;
			foreach (Tweener t in tweens.ToArray())
			{
				if (t != p_target && t.target != p_target) continue;
				t.killed = true;
				tweens.Remove(t);
				count++;
			}
			return count;
		}

		public static List<Tweener> GetTweenersByTarget(object p_target, bool p_includeNestedTweens)
		{
			// This stub ignores p_includeNestedTweens and has no sequences to search, unlike
			// HOTween, where true also finds tweens nested in sequences.
			return tweens.FindAll(t => t.target == p_target);
		}

		static Tweener Add(Tweener tweener)
		{
			if (runner == null)
			{
				if (!ReferenceEquals(runner, null)) tweens.Clear();
				GameObject go = new GameObject("HOTween");
				runner = go.AddComponent<HOTweenRunner>();
			}
			tweens.Add(tweener);
			return tweener;
		}

		internal static void Update(float deltaTime)
		{
			foreach (Tweener t in tweens.ToArray())
				if (t.Update(deltaTime)) tweens.Remove(t);
		}
	}
}
