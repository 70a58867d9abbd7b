// Stand-in for UnityEngine.AudioSource (Unity engine): there is no sound device; the source keeps its settings
// and whether it was told to play its clip.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}
}
