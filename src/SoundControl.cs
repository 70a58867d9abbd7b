/*
 * Holds the scene's music and effect clips and the on/off flags for music and effects. It also
 * turns those flags into, and reads them back from, a small JSON string. The static members go
 * through `instance`, which is set in `Start`, so they need that component to have started first.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;

[AddComponentMenu("NGUI/Interaction/Button Sound")]
public class SoundControl : MonoBehaviour {
	
	public AudioClip music;
	
	//sounds in scene
	public AudioClip coinSound;
	public AudioClip expSound;
	
	public AudioClip buttonSound;
	public AudioClip buildSound;
	public AudioSource[] backSounds;
	
	public AudioClip[] toolsSounds;

	public bool enableMusic=false;
	public bool enableSounds=true;
	
	
	static public SoundControl instance;
	
	/// <summary>
	/// Что бы использовать, нужно прописать рекурсивные вызовы SendMessage("PlaySound", audioClip) на объекте
	/// </summary>
	void  Start (){
		instance=this;
		audio.clip=music;
	}
      
	
	public static void EnableMusic(bool setTo)
	{
		// Returning when the flag is unchanged keeps the music from restarting or stopping a
		// second time.
		if(setTo==instance.enableMusic)return;
		
		instance.enableMusic=setTo;
		
		if(setTo)
		{
		instance.audio.Play();
		}else{
		instance.audio.Stop();
		}
	}
	
	
	public void  PlaySound ( AudioClip clip  ){
		if (enableSounds) {
			// Effects play at volume 0.3 and normal pitch, and only while effects are enabled.
			NGUITools.PlaySound(clip, 0.3f, 1f);
			}
	}
	
	public void PlayToolSound(string toolName)
	{
		// The first clip whose name appears inside `toolName` wins, so array order matters: a clip
		// named "axe" matches "axe_big".
		for (int i = 0; i < toolsSounds.Length; i++) {
			if(toolName.Contains(toolsSounds[i].name)){
				PlaySound(toolsSounds[i]);
				return;
			}
		}
		Debug.Log("No sound for: " + toolName);
	}
	
	
	public bool EnableSounds
	{
		get{ return enableSounds; }
		set{ 
			// The looping background sources follow the effects flag as well.
			EnableBackSounds(value);
			enableSounds = value; 
		}
	}
	
	
	void EnableBackSounds(bool enable)
	{
		for (int i = 0; i < backSounds.Length; i++) {
			if(enable){
				backSounds[i].Play();
			}else{
				backSounds[i].Stop();
			}
			
		}
	}
	
	
	public string serializedSettings=string.Empty;
	
	public static void Unserialize()
	{
		// A missing "m" or "s" key counts as on. Because `EnableMusic` returns early when the flag
		// already matches, loading "m" false while music is already off does nothing.
		JSONObject data=new JSONObject(instance.serializedSettings);
		
		if(data.GetField("m", null)!=null)
		{
			EnableMusic(data.GetField("m", null).b);
		}else{
			EnableMusic(true);
		}
		
		if(data.GetField("s", null)!=null)
		{
			instance.EnableSounds=data.GetField("s", null).b;
		}else{
			instance.EnableSounds=true;
		}
	}
	
	public static string Serialize()
	{
		JSONObject data= new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("m", instance.enableMusic);
		data.AddField("s", instance.EnableSounds);
		// The printed string is cached in `serializedSettings`, which is what `Unserialize` reads.
		instance.serializedSettings=data.print();
		return instance.serializedSettings;
	}
	
}
