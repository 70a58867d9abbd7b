// Stand-in for UnityEngine.Animation (Unity engine, legacy animation): there is no art here, so the component
// holds no clips and Play finds none to play, as Unity does for a missing clip.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public bool Play(string animation) { return false; }
	}
}
