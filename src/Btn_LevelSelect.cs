/*
 * Selects a difficulty. Buttons not named BtnLevel1 are gated by an obscured-prefs unlock flag and
 * get a lock icon on Start while locked. Clicking an unlocked button stores its gameLevel and
 * opens the level map; a locked one opens the paid-ads scene.
 */
using UnityEngine;

public class Btn_LevelSelect : MonoBehaviour {

	public GlobalVariable.GameLevel gameLevel;
	void Start () {
		if(this.gameObject.name!="BtnLevel1"){
			if(!LevelUnLock()){
				GameObject lockObj=Resources.Load("LockIcon") as GameObject;
				Vector3 createPos=new Vector3(transform.position.x,transform.position.y-0.4f,transform.position.z);

				GameObject lockObj_Temp=Instantiate(lockObj,createPos,transform.rotation)as GameObject;
				// Parenting keeps the icon 0.4 units below the button.
				lockObj_Temp.transform.parent=this.transform;

			}

		}	
	}
	
	void OnClick () {
		if(GlobalVariable.mapOfButtonHasClick)return;		
		GlobalVariable.mapOfButtonHasClick=true;
		if(this.gameObject.name=="BtnLevel1"){
			GlobalVariable.gameLevel=gameLevel;
			GameUtility.GoToSceneName("Level_Map");
		}else{
			if(LevelUnLock()){
				GlobalVariable.gameLevel=gameLevel;
				GameUtility.GoToSceneName("Level_Map");
			}else{
				GlobalVariable.paidAds_FromPage=GlobalVariable.PaidAds_FromPage.LevelSelect;
				GameUtility.GoToSceneName_NotAddSuffix("A_PaidAds");
			}

		}
	}

	bool LevelUnLock(){
		return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(GlobalVariable_Android.PrefsBool,false);
	}

}
