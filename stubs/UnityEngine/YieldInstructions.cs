// Stand-in for the Unity engine's coroutine yields: WaitForSeconds (game time),
// WaitForEndOfFrame, WaitForFixedUpdate, and Coroutine (a started coroutine another one can wait for).
using System.Collections;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public sealed class WaitForFixedUpdate
	{
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal object wait;
		internal int frame;
		internal double until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}
}
