/*
 * Handlers for the settings scene: back loads the Level_Map scene, and the other two open App
 * Store pages through Application.OpenURL.
 */
using UnityEngine;

public class SettingScene : MonoBehaviour {

	void OnBackMap(){
		GameUtility.GoToSceneName("Level_Map");
	}
	
	void RateUs(){
		string appleURl = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + GlobalVariable.AppleAppId;
		// The store page opened is chosen by GlobalVariable.AppleAppId.
		appleURl = "itms-apps://itunes.apple.com/app/id" + GlobalVariable.AppleAppId;

		print(appleURl);
		Application.OpenURL(appleURl);
	}
	
    void ShowMoreApps()
    {
		Application.OpenURL("itms-apps://itunes.com/apps/galrolix");
    }
}
