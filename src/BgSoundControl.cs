/*
 * Starts this object's background AudioSource at 0.4 volume, muted or playing according to the
 * saved sound setting, which it first copies into the global flag.
 */
using UnityEngine;

public class BgSoundControl : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		InitSoundSetting();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	private void InitSoundSetting()
	{
		
		AudioSource audioSource = GetComponent<AudioSource>();
		
		GlobalVariable.canSound = GameManager.Instance().GetSoundOnOff();
		
		audioSource.mute = !GlobalVariable.CanSoundAction();
		audioSource.volume = 0.4f;
		
		// Playback starts only when the flag is exactly 1; any other value leaves the source
		// stopped.
		if(GlobalVariable.canSound == 1)
		{
			audioSource.Play();
		}									
	}
	public void Stop()
	{
		AudioSource audioSource = GetComponent<AudioSource>();
		audioSource.Stop();
	}
}
