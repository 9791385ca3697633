/*
 * Keeps sound, voice, language and level progress across runs in PlayerPrefs, through one lazily
 * created instance. Save methods copy the current GlobalVariable fields under fixed keys; Get
 * methods return stored values, with a default for a key never written.
 */
using UnityEngine;

/// <summary>
/// Saved settings and level progress, kept in PlayerPrefs.
/// </summary>
public class GameManager {
	static GameManager instance = null;

	const string SoundKey = "SoundOnOff";
	const string SpeakerKey = "SpeakerOnOff";
	const string OsLanguageKey = "OsLanguage";
	const string ParentsZoneMsgKey = "ParentsZoneNewMsgHasRead";

	public static GameManager Instance(){
		if(instance == null){
			instance = new GameManager();
		}
		return instance;
	}

	public int GetSoundOnOff(){
		// A key never saved gives 1, so sound and voice start on.
		return PlayerPrefs.GetInt(SoundKey, 1);
	}

	public void SaveSoundOnOff(){
		PlayerPrefs.SetInt(SoundKey, GlobalVariable.canSound);
	}

	public int GetSpeakerOnOff(){
		return PlayerPrefs.GetInt(SpeakerKey, 1);
	}

	public void SaveSpeakerOnOff(){
		PlayerPrefs.SetInt(SpeakerKey, GlobalVariable.canSpeaker);
	}

	public bool HasSavedOsLanguage(){
		return PlayerPrefs.HasKey(OsLanguageKey);
	}

	public GlobalVariable.OSLanguage GetOsLanguage(){
		// Without a saved key the 0 default casts to SimplifiedChinese; HasSavedOsLanguage tells
		// the two cases apart.
		return (GlobalVariable.OSLanguage)PlayerPrefs.GetInt(OsLanguageKey, 0);
	}

	public void SaveOsLanguage(){
		PlayerPrefs.SetInt(OsLanguageKey, (int)GlobalVariable.osLanguage);
	}

	/// <summary>
	/// 1 when the level has been reached, 0 when it never was.
	/// </summary>
	public int GetLevelBeign(string key){
		return PlayerPrefs.GetInt(key, 0);
	}

	public void SaveLevelBeign(string key, int value){
		PlayerPrefs.SetInt(key, value);
	}

	public bool GetParentsZoneNewMsgHasRead(){
		return PlayerPrefs.GetInt(ParentsZoneMsgKey, 0) == 1;
	}

	public void SaveParentsZoneNewMsgFlag(){
		PlayerPrefs.SetInt(ParentsZoneMsgKey, 1);
	}
}
