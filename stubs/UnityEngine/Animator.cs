// Stand-in for UnityEngine.Animator (Unity engine): there is no animator controller here, so a trigger
// moves no state.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public void SetTrigger(string name) { }
	}
}
