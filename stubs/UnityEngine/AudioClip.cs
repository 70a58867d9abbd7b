// Stand-in for UnityEngine.AudioClip (Unity engine): there is no sound data here, so a clip is only a named object.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
