// Stand-in for the Unity engine's player loop: tests and the example step the world with it.
// A frame runs pending Starts, Update, FixedUpdate, WaitForFixedUpdate resumes, coroutines (null, WaitForSeconds,
// nested coroutine, WWW), LateUpdate, WaitForEndOfFrame resumes and due Destroys, then advances Time.time by
// Time.deltaTime. As in Unity, an exception in one script call does not stop the others; the first one is
// rethrown when the outermost call (Step, SetActive, SendMessage, ...) returns, so a test sees it.
// A coroutine waiting for a WWW blocks the frame until the download is done, so game time does not depend on
// network speed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace UnityEngine
{
	public static class Frames
	{
		internal static double now;
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string, Type, bool), MethodInfo> methods = new Dictionary<(Type, string, Type, bool), MethodInfo>();
		static bool inFrame, pastEndOfFrame;
		static int depth;
		static ExceptionDispatchInfo pending;

		public static void Step() { Guard(Frame); }

		public static void Step(int n)
		{
			for (int i = 0; i < n; i++) Step();
		}

		public static void Run(float seconds)
		{
			double end = now + seconds;
			while (now + 1e-6 < end) Step();
		}

		public static void Reset()
		{
			foreach (GameObject go in GameObject.all)
			{
				go.destroyed = true;
				go.liveActive = false;
				foreach (Component c in go.components) c.destroyed = true;
			}
			GameObject.all.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroys.Clear();
			pending = null;
			depth = 0;
			inFrame = false;
			now = 0;
			Time.frameCount = 0;
		}

		static void Frame()
		{
			inFrame = true;
			pastEndOfFrame = false;
			try
			{
				foreach (MonoBehaviour m in behaviours.ToArray())
				{
					if (!m.running || m.started) continue;
					m.started = true;
					MonoBehaviour owner = m;
					MethodInfo start = Find(m.GetType(), "Start", null, false);
					if (start != null) Guard(() =>
					{
						IEnumerator routine = Invoke(owner, start, null) as IEnumerator;
						if (routine != null) owner.StartCoroutine(routine);
					});
				}
				Message("Update");
				// Runs exactly once per frame and after Update, unlike Unity, where FixedUpdate
				// runs before Update, and zero or more times per frame depending on the fixed time
				// step.
				Message("FixedUpdate");
				Resume(c => c.wait is WaitForFixedUpdate && Time.frameCount >= c.frame);
				Resume(Ready);
				Message("LateUpdate");
				pastEndOfFrame = true;
				Resume(c => c.wait is WaitForEndOfFrame && Time.frameCount >= c.frame);
				for (int i = 0; i < destroys.Count; i++)
				{
					if (destroys[i].Value > now + 1e-6) continue;
					Object obj = destroys[i].Key;
					destroys.RemoveAt(i);
					i = -1;
					DestroyNow(obj);
				}
			}
			finally
			{
				inFrame = false;
				Time.frameCount++;
				// Game time moves on by Time.deltaTime for each step, not by measured wall-clock
				// time as in Unity.
				now += Time.deltaTime;
			}
		}

		static void Message(string name)
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (m.running && m.started) Call(m, name, null, false);
		}

		internal static void Guard(Action action)
		{
			depth++;
			try
			{
				action();
			}
			catch (Exception e)
			{
				if (pending == null) pending = ExceptionDispatchInfo.Capture(e);
			}
			finally
			{
				depth--;
			}
			if (depth == 0 && pending != null)
			{
				ExceptionDispatchInfo e = pending;
				pending = null;
				e.Throw();
			}
		}

		internal static bool Call(Component target, string name, object value, bool withArgument)
		{
			MethodInfo m = Find(target.GetType(), name, value, withArgument);
			if (m == null) return false;
			Guard(() => Invoke(target, m, value));
			return true;
		}

		static object Invoke(object target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type t = ps[0].ParameterType;
				args = new object[] { value == null && t.IsValueType ? Activator.CreateInstance(t) : value };
			}
			return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static MethodInfo Find(Type type, string name, object value, bool withArgument)
		{
			(Type, string, Type, bool) key = (type, name, value == null ? null : value.GetType(), withArgument);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo none = null, one = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.ContainsGenericParameters) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) none = m;
					else if (ps.Length == 1 && withArgument && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) one = m;
				}
				found = value != null && one != null ? one : none ?? one;
			}
			methods[key] = found;
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Guard(() => Advance(c));
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				bool more = false;
				Guard(() => more = c.routine.MoveNext());
				if (!more || c.done)
				{
					Finish(c);
					return;
				}
				object y = c.routine.Current;
				if (y is IEnumerator) y = c.owner.StartCoroutine((IEnumerator)y);
				if (y is Coroutine && ((Coroutine)y).done) continue;
				c.wait = y;
				c.frame = inFrame && (pastEndOfFrame || !(y is WaitForEndOfFrame)) ? Time.frameCount + 1 : Time.frameCount;
				c.until = y is WaitForSeconds ? now + ((WaitForSeconds)y).seconds : 0;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
			foreach (Coroutine w in coroutines.ToArray())
				if (!w.done && w.wait == (object)c) Advance(w);
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is WaitForFixedUpdate || c.wait is WaitForEndOfFrame) return false;
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			if (c.wait is WWW)
			{
				WWW www = (WWW)c.wait;
				SpinWait.SpinUntil(() => www.isDone);
				return true;
			}
			return Time.frameCount >= c.frame && now + 1e-6 >= c.until;
		}

		static void Resume(Predicate<Coroutine> ready)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && ready(c)) Advance(c);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner != (object)owner) continue;
				c.done = true;
				coroutines.Remove(c);
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroys.Add(new KeyValuePair<Object, double>(obj, now + t));
		}

		internal static void DestroyNow(Object obj)
		{
			// Destroying a Transform silently does nothing here, while Unity refuses it with a
			// logged error telling the caller to destroy the game object instead.
			if (!obj || obj is Transform) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
				{
					if (!g.liveActive) continue;
					g.liveActive = false;
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed) ((MonoBehaviour)c).Deactivate();
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray()) Remove(c);
					g.destroyed = true;
					GameObject.all.Remove(g);
				}
				go.transform.Attach(null);
			}
			else if (comp != null)
			{
				MonoBehaviour m = comp as MonoBehaviour;
				if (m != null) m.Deactivate();
				Remove(comp);
				comp.go.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, tree);
		}

		static void Remove(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null)
			{
				StopCoroutines(m);
				if (m.awoken) Call(m, "OnDestroy", null, false);
				behaviours.Remove(m);
			}
			c.destroyed = true;
		}
	}
}
