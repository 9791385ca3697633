/*
 * Guards the parents area with a native prompt that asks a generated question. A correct typed
 * answer marks the new-message flag as read, slides the ad banner away and loads the 4:3 or phone
 * variant of the scene. Start shows the unread badge only while that flag is unread.
 */
using UnityEngine;

public class ForParentsBtnControl : MonoBehaviour 
{
	public GameObject readFlagObj;
	public OurAdsData ourAdsData;

	private bool hasReadFlag = false;
	// Use this for initialization
	void Start () 
	{
		hasReadFlag = GameManager.Instance().GetParentsZoneNewMsgHasRead();
		readFlagObj.SetActive(!hasReadFlag);
	}

	void ForParentsClick()
	{
		#region Get parent local new version answer
		string headerText = GameUtility.LocalizedString("ForParents");
		// GetParentQuestion fills this through its out parameter, and the callback below captures
		// it.
		int answer = 0;
		string questionText = headerText + GameUtility.LocalizedString("ForParentsQT") + GameUtility.GetParentQuestion(out answer);
		
		string CancelButtonText = GameUtility.LocalizedString("Cancel");
		string SubmitButtonText = GameUtility.LocalizedString("Submit");
		#endregion
		
		NativeDialogs.Instance.ShowPromptMessageBox(string.Empty,
		                                            questionText,
		                                            new string[]{CancelButtonText, SubmitButtonText},
		                                            true,
		                                            (prompt,button)=>{
			// The check compares strings: an answer of 12 matches the input "12" but not " 12" or
			// "012".
			if(answer.ToString() == prompt){
				
				GameManager.Instance().SaveParentsZoneNewMsgFlag();
				// hide ourAdsview.
				
				ourAdsData.OurAdsMoveOutScreen();
				
				// 4:3 screens get the tablet-layout scene, and every other ratio gets the phone
				// one.
				if (AspectRatios.GetAspectRatio() == AspectRatio.Aspect4by3)
				{
					Debug.Log("=======is ipad ======");
					GameUtility.GoToSceneName("ParentsZone");
				}else{
					Debug.Log("=======is iphone ======");
					GameUtility.GoToSceneName("ParentsZone-Phone");
				}

			}
			return;
			
		});
	}
	
}
