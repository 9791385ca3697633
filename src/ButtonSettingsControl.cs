/*
 * Drives one toggle button on the settings screen, with tagId choosing its setting: 1 and 2 pick a
 * language, 3 and 4 turn background sound on or off, and 5 and 6 turn the speaker on or off. A
 * click writes the chosen value into GlobalVariable, saves it through GameManager, then broadcasts
 * OnStatus from the tk2dCamera object so every listening button redraws itself. OnStatus checks
 * whether this button's option is the current one and swaps the text and background sprites to
 * match.
 */
using UnityEngine;

public class ButtonSettingsControl : MonoBehaviour {
	public int tagId = 1;
	private string imgButtonBg = "a";
	private string btnTextName = string.Empty;
	public GameObject textObj;
	
	private GameObject tk2dCamera;
	
	void Start () {
		GlobalVariable.CheckUserOSLanguage();
		GlobalVariable.GetUserSavedLanguage();
		// Found by name before OnStatus runs; every later broadcast from this class goes through
		// this object.
		tk2dCamera = GameObject.Find("tk2dCamera");
		
		OnStatus();
	}
	
	void Click(){
		if(tagId==1){
			SwitchLanguageSC();
		}else if(tagId==2){
			SwitchLanguageTC();
		}else if(tagId==3){
			SetBgSoundOn();
		}else if(tagId==4){
			SetBgSoundOff();
		}else if(tagId==5){
			SetSpeakerOn();
		}else if(tagId==6){
			SetSpeakerOff();
		}
		
		// Broadcasting after the change refreshes both buttons of a pair: pressing 4 sets canSound
		// to 0, so button 4 turns on and button 3 turns off.
		BroadcastMessage_OnStatus();
		
	}
	
	
	void SwitchLanguageSC(){
		GlobalVariable.osLanguage = GlobalVariable.OSLanguage.SimplifiedChinese;
		//DoneSaveOSLanguage
		GameManager.Instance().SaveOsLanguage();
		
		// Asks every object under the camera to reload its localized content for the newly saved
		// language.
		tk2dCamera.BroadcastMessage("SwitchLanguageForObjects");
	}
	
	void SwitchLanguageTC(){
		GlobalVariable.osLanguage = GlobalVariable.OSLanguage.TraditionalChinese;
		//DoneSaveOSLanguage
		GameManager.Instance().SaveOsLanguage();
		
		tk2dCamera.BroadcastMessage("SwitchLanguageForObjects");
	}
	
	void SetBgSoundOn(){
		Debug.Log("SetBgSoundOn");
		GlobalVariable.canSound = 1;
		GameManager.Instance().SaveSoundOnOff();
		
		GameObject g = GameObject.Find("BgMusicObjectForSetting");
		AudioSource audioSource = g.GetComponent<AudioSource> ();
		// The mute state follows GlobalVariable.CanSoundAction() rather than reading canSound
		// directly.
		audioSource.mute = !GlobalVariable.CanSoundAction();
	}
	
	void SetBgSoundOff(){
		Debug.Log("SetBgSoundOff");
		GlobalVariable.canSound = 0;
		GameManager.Instance().SaveSoundOnOff();
		
		GameObject g = GameObject.Find("BgMusicObjectForSetting");
		AudioSource audioSource = g.GetComponent<AudioSource> ();
		audioSource.mute = !GlobalVariable.CanSoundAction();
	}
	
	void SetSpeakerOn(){
		GlobalVariable.canSpeaker = 1;
		GameManager.Instance().SaveSpeakerOnOff();
	}
	
	void SetSpeakerOff(){
		GlobalVariable.canSpeaker = 0;
		GameManager.Instance().SaveSpeakerOnOff();
	}
	
	
	void BroadcastMessage_OnStatus(){
		tk2dCamera.BroadcastMessage("OnStatus");
	}
	
	/// <summary>
	/// isOn is true when this button's option matches the current global state; a tagId outside 1
	/// to 6 leaves it true.
	/// </summary>
	void OnStatus(){
		bool isOn=true;
		if(tagId==1){//简体
			if(GlobalVariable.osLanguage == GlobalVariable.OSLanguage.SimplifiedChinese){
				isOn = true;
			}else{
				isOn = false;
			}
		}else if(tagId==2){//繁体
			if(GlobalVariable.osLanguage == GlobalVariable.OSLanguage.TraditionalChinese){
				isOn = true;
			}else{
				isOn = false;
			}
		}else if(tagId==3){//声音
			if(GlobalVariable.canSound == 1){
				isOn = true;
			}else{
				isOn = false;
			}
		}else if(tagId==4){//声音
			if(GlobalVariable.canSound == 0){
				isOn = true;
			}else{
				isOn = false;
			}
		}else if(tagId==5){//发音
			if(GlobalVariable.canSpeaker == 1){
				isOn = true;
			}else{
				isOn = false;
			}
		}else if(tagId==6){//发音
			if(GlobalVariable.canSpeaker == 0){
				isOn = true;
			}else{
				isOn = false;
			}
		}
		
		
		SetButtonPropertysAction(isOn);
		GameUtility.changeTK2dSpriteImage(textObj,btnTextName);
		GameUtility.changeTK2dSpriteImage(gameObject,imgButtonBg);
	}
	
	void SetButtonPropertysAction(bool isOn){
		// The text sprite name is the text object's name plus the language suffix. When the button
		// is off, every "-" becomes "Gray-", so a name such as "Sound-x" turns into "SoundGray-x",
		// and the background changes from "d" to "a".
		btnTextName = textObj.name + GlobalVariable.GetOSLanguageSuffix();
		if(isOn){
			imgButtonBg = "d";
		}else{
			btnTextName = btnTextName.Replace("-","Gray-");
			imgButtonBg = "a";
		}
		Debug.Log(btnTextName);
	}
}
