/*
 * Plays the attached AudioSource only when the saved sound setting is 1, refreshing
 * GlobalVariable.canSound first; Stop halts playback.
 */
using UnityEngine;

public class SplashScreenMusicControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	public void InitSoundSetting(){
		AudioSource audioSource =  GetComponent<AudioSource> ();
		GlobalVariable.canSound = GameManager.Instance().GetSoundOnOff();
		if(GlobalVariable.canSound == 1)
			audioSource.Play ();
	}

	public void Stop () {
		AudioSource audioSource =  GetComponent<AudioSource> ();
		audioSource.Stop();
	}
}
