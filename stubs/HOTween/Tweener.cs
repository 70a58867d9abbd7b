// Stand-in for Holoville.HOTween.Tweener (HOTween 1.x tween library): one tween of named fields/properties of a target (float, int, Vector2, Vector3, Color), advanced by HOTween each frame.
using System;
using System.Reflection;
using Holoville.HOTween.Core.Easing;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener
	{
		const float BackOvershoot = 1.70158f;
		const float Epsilon = 1e-5f;

		internal readonly object target;
		public bool isComplete { get; private set; }
		internal bool killed;

		TweenType type;
		float duration;
		TweenParms parms;
		MemberInfo[] members;
		object[] startValues;
		object[] endValues;
		bool started;
		float elapsed;

		internal Tweener(object target, TweenType type, float duration, TweenParms parms)
		{
			this.target = target;
			Setup(type, duration, parms);
		}

		public void ResetAndChangeParms(TweenType p_tweenType, float p_newDuration, TweenParms p_newParms)
		{
			Setup(p_tweenType, p_newDuration, p_newParms);
		}

		void Setup(TweenType type, float duration, TweenParms parms)
		{
			this.type = type;
			this.duration = duration;
			this.parms = parms;
			isComplete = false;
			started = false;
			elapsed = 0f;
			if (type == TweenType.From) Startup();
		}

		void Startup()
		{
			int n = parms.propNames.Count;
			members = new MemberInfo[n];
			startValues = new object[n];
			endValues = new object[n];
			for (int i = 0; i < n; i++)
			{
				Type t = target.GetType();
				members[i] = (MemberInfo)t.GetProperty(parms.propNames[i], BindingFlags.Public | BindingFlags.Instance)
					?? t.GetField(parms.propNames[i], BindingFlags.Public | BindingFlags.Instance);
				object current = Get(members[i]);
				object given = Convert(parms.propValues[i], current.GetType());
				startValues[i] = type == TweenType.From ? given : current;
				endValues[i] = type == TweenType.From ? current : given;
			}
			started = true;
			if (type == TweenType.From) Apply(0f);
		}

		internal bool Update(float deltaTime)
		{
			if (killed) return true;
			if (target is UnityEngine.Object unityObject && unityObject == null)
			{
				killed = true;
				return true;
			}
			if (isComplete) return parms.autoKill;
			if (!started) Startup();

			elapsed += deltaTime;
			int loops = parms.loops == 0 ? 1 : parms.loops;
			bool done = loops > 0 && elapsed + Epsilon >= duration * loops;
			int loop = done ? loops - 1 : (int)(elapsed / duration);
			float position = done ? 1f : elapsed / duration - loop;
			if (parms.loopType == LoopType.Yoyo && loop % 2 == 1) position = 1f - position;
			Apply(Evaluate(position));
			if (!done) return false;

			isComplete = true;
			if (parms.onComplete != null) parms.onComplete();
			if (parms.onCompleteWParms != null) parms.onCompleteWParms(new TweenEvent());
			return killed || (isComplete && parms.autoKill);
		}

		float Evaluate(float t)
		{
			switch (parms.easeType)
			{
				case EaseType.Linear: return Linear.EaseNone(t, 0f, 1f, 1f);
				case EaseType.EaseInExpo: return Expo.EaseIn(t, 0f, 1f, 1f);
				case EaseType.EaseInBack: return Back.EaseIn(t, 0f, 1f, 1f, BackOvershoot);
				case EaseType.EaseOutBack: return Back.EaseOut(t, 0f, 1f, 1f, BackOvershoot);
				// Ease types other than these four all run as EaseOutQuad in this stub, unlike
				// HOTween, which evaluates each of its ease types.
				default: return Quad.EaseOut(t, 0f, 1f, 1f);
			}
		}

		void Apply(float t)
		{
			for (int i = 0; i < members.Length; i++)
				Set(members[i], Lerp(startValues[i], endValues[i], t));
		}

		object Get(MemberInfo member)
		{
			PropertyInfo p = member as PropertyInfo;
			return p != null ? p.GetValue(target, null) : ((FieldInfo)member).GetValue(target);
		}

		void Set(MemberInfo member, object value)
		{
			PropertyInfo p = member as PropertyInfo;
			if (p != null) p.SetValue(target, value, null);
			else ((FieldInfo)member).SetValue(target, value);
		}

		static object Convert(object value, Type type)
		{
			if (type == typeof(float)) return System.Convert.ToSingle(value);
			if (type == typeof(int)) return System.Convert.ToInt32(value);
			return value;
		}

		static object Lerp(object a, object b, float t)
		{
			if (a is float)
			{
				float fa = (float)a, fb = (float)b;
				return fa + (fb - fa) * t;
			}
			if (a is int)
			{
				int ia = (int)a, ib = (int)b;
				return (int)Math.Round(ia + (ib - ia) * t);
			}
			if (a is Vector3)
			{
				Vector3 va = (Vector3)a, vb = (Vector3)b;
				return new Vector3(va.x + (vb.x - va.x) * t, va.y + (vb.y - va.y) * t, va.z + (vb.z - va.z) * t);
			}
			if (a is Vector2)
			{
				Vector2 va = (Vector2)a, vb = (Vector2)b;
				return new Vector2(va.x + (vb.x - va.x) * t, va.y + (vb.y - va.y) * t);
			}
			// Only float, int, Vector3, Vector2 and Color values are interpolated in this stub,
			// unlike HOTween, whose plugins also tween types such as Quaternion, Rect and string.
			Color ca = (Color)a, cb = (Color)b;
			return new Color(ca.r + (cb.r - ca.r) * t, ca.g + (cb.g - ca.g) * t, ca.b + (cb.b - ca.b) * t, ca.a + (cb.a - ca.a) * t);
		}
	}
}
