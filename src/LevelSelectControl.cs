/*
 * On Start, clears the shared click guard and network level name and resets map paging to page 1;
 * BackToHome loads Home once.
 */
using UnityEngine;

public class LevelSelectControl : MonoBehaviour {

	void Start () {	
		GlobalVariable.mapOfButtonHasClick=false;	
		GlobalVariable.current_levelName=string.Empty;
		GlobalVariable.levelMap_current_page=1;
		GlobalVariable.levelMap_page_count=1;		
	}
	
	void BackToHome(){
		if(GlobalVariable.mapOfButtonHasClick)return;
		GlobalVariable.mapOfButtonHasClick=true;
		GameUtility.GoToSceneName("Home");
	}

}
