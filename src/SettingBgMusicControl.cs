using UnityEngine;

public class SettingBgMusicControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		InitSoundSetting();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Reloads the saved sound flag, sets mute from it and plays at 0.4 volume. Play starts even
	/// when muted, so unmuting later is heard at once.
	/// </summary>
	void InitSoundSetting(){
		AudioSource audioSource =  GetComponent<AudioSource> ();
		
		GlobalVariable.canSound = GameManager.Instance().GetSoundOnOff();
		audioSource.mute = !GlobalVariable.CanSoundAction();
		audioSource.volume = 0.4f;
		audioSource.Play ();
	}
}
