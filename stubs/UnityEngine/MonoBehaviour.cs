// Stand-in for UnityEngine.MonoBehaviour (Unity engine): a script. Awake/OnEnable run when its object becomes
// active, Start before its first Update, OnDisable/OnDestroy as in Unity; coroutines run in Frames.Step.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool running;

		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Frames.Call(this, "Awake", null, false);
			}
			if (enabled && !running && !destroyed && go.liveActive)
			{
				running = true;
				Frames.Call(this, "OnEnable", null, false);
			}
		}

		internal void Deactivate()
		{
			Frames.StopCoroutines(this);
			if (!running) return;
			running = false;
			Frames.Call(this, "OnDisable", null, false);
		}

		internal void EnabledChanged()
		{
			if (!awoken || destroyed || !go.liveActive || enabled == running) return;
			running = enabled;
			Frames.Call(this, running ? "OnEnable" : "OnDisable", null, false);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (destroyed || !go.liveActive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Frames.StartCoroutine(this, routine);
		}
	}
}
