// Stand-in for UnityEngine.Space (Unity engine): the space a Translate or Rotate works in.
namespace UnityEngine
{
	public enum Space
	{
		Self = 1
	}
}
