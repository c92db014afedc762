/*
 * Keeps one background-music object alive across scene loads and controls it through static flags
 * that other scripts set. Awake destroys any later copy, Start adds the AudioSource, and Update
 * starts mainBgm whenever initAudio is cleared and lowers the volume while audioFadeOut is set.
 */
using UnityEngine;

public class BGM : MonoBehaviour {
	[System.NonSerialized]
	private static bool instance=false;
	
	public AudioClip mainBgm;
	public AudioClip gameBgm;

	[System.NonSerialized]
	public static AudioSource musicAudio;
	[System.NonSerialized]
	public static bool initAudio=false;
	[System.NonSerialized]
	public static bool audioFadeOut=false;

	
	/// <summary>
	/// The flag is static, so it outlives scene loads; a BGM object in a reloaded scene sees true
	/// and destroys itself, leaving the first one playing.
	/// </summary>
	void Awake (){
		if(instance){
			Destroy(gameObject);
		}
		else{
			DontDestroyOnLoad(gameObject);
			instance = true;
		}
		
	}
	
	// Use this for initialization
	void Start () {
		
		audioFadeOut=false;
		musicAudio=gameObject.AddComponent(typeof(AudioSource))as AudioSource;//add AudioSource
	}
	
	// Update is called once per frame
	void Update () {
		
		// Clearing initAudio elsewhere restarts the main clip here at volume 0.5, which also
		// undoes an earlier fade.
		if(initAudio==false){
			initAudio=true;
			
			
			musicAudio.loop=true;//if true loop
			musicAudio.clip=mainBgm;//what sound
			musicAudio.volume=0.5f;//volume
			musicAudio.pitch=1;//speed
			
			musicAudio.Play();
		}
		
		if(audioFadeOut==true){
			// Each frame takes off 0.01, so fading from 0.5 takes about 50 frames.
			if(musicAudio.volume>0)			
				musicAudio.volume-=0.01f;
			else
				audioFadeOut=false;
		}
	}
	
	public static void audioPause (bool on){
		
		if(on==true){
			if(musicAudio)
				musicAudio.Pause();
		}else{
			if(musicAudio)
				musicAudio.Play();
		}
	}
}
