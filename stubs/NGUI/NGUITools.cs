// Stand-in for NGUITools (NGUI 2.x UI library): helpers to switch objects on and off and to play a UI sound.
using UnityEngine;

public static class NGUITools
{
	static AudioSource source;

	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null || volume <= 0.01f) return null;
		if (source == null) source = new GameObject("NGUI Sound").AddComponent<AudioSource>();
		return source;
	}
}
