/*
 * Builds the paged level map. Start reads the current difficulty's level list from the
 * LoadAppConfig JSON, derives the page count, and spawns Btn_LevelMap buttons for the current page
 * at the preset positions. Each button gets its number, scene name and data URL. Afterwards the
 * highest begun level is highlighted with a particle and sound. Next and Prev destroy the page's
 * buttons and rebuild for the neighbouring page, storing the page in GlobalVariable so it survives
 * scene changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using MiniJSON_New;

public class LevelMapControl : MonoBehaviour {
	public  GameObject[] buttonsPos;
	public GameObject particle;

	/// <summary>
	/// A full page uses 16 positions, so buttonsPos needs at least 16 entries once there is more
	/// than one page.
	/// </summary>
	int page_size=16;
	int current_page=1;
	int levelCount = 0;
	int page_count = 0;
	/// <summary>
	/// Set to false while the highlight coroutine runs, which blocks page changes.
	/// </summary>
	bool canNextClick=true;
	
	List<GameObject> current_Btns;
	public GameObject btnPrefab;
	public AudioClip sound;
	string[] levelNames;
	Dictionary<string, object> levelNameGroup;
	
	void Start () {
		GlobalVariable.mapOfButtonHasClick=false;		
		ReadLevelsInitData();
		
		if(levelCount>0) {
			if(levelCount<page_size) page_count=1;					
			// This is a ceiling division: 20 levels give 20/16+1 = 2 pages, 32 give 2, and 5 give
			// 1.
			if(levelCount % page_size!=0) {
				page_count=levelCount/ page_size+1;
			}else{
				page_count=levelCount/ page_size;
			}
		}else{
			// With no levels there is still one page, and it stays empty.
			page_count=1;
		}
		
		GlobalVariable.levelMap_page_count=page_count;
		current_Btns=new List<GameObject>();	
		
		// The page comes from GlobalVariable; LevelSelectControl resets it to 1.
		current_page=GlobalVariable.levelMap_current_page;
		InitButtons();	
	}
	void ReadLevelsInitData(){
		LoadAppConfig loadAppConfig=FindObjectOfType<LoadAppConfig>();	
		if(loadAppConfig) {
			string str_initData=loadAppConfig.GetInitLevelData();
			Debug.Log("initLevel_data:"+str_initData);
			
			if(str_initData.Length>0) {
				try {
					Dictionary<string ,object> dicTemp=Json.Deserialize(str_initData) as Dictionary<string,object>;
					
					// The root object is keyed by difficulty name such as "Lv1", and each entry
					// maps level scene names to objects with a "url" field.
					levelNameGroup=dicTemp[GlobalVariable.gameLevel.ToString()] as Dictionary<string,object>;				
					
					
					levelCount=levelNameGroup.Keys.Count;
					Debug.Log("== levelCount :"+levelCount.ToString ());
					if(GlobalVariable.gameLevel==GlobalVariable.GameLevel.Lv1) GlobalVariable.Lv1_Count=levelCount;
					else if (GlobalVariable.gameLevel==GlobalVariable.GameLevel.Lv2) GlobalVariable.Lv2_Count=levelCount;
					else GlobalVariable.Lv3_Count=levelCount;
					levelNames=new string[levelCount];
					int i=0;
					
					// levelNames follow the key enumeration order, and that order sets each
					// button's number.
					foreach(string key in levelNameGroup.Keys){
						Debug.Log(key);
						levelNames[i]=key;
						i++;
					}
				}catch{
					Debug.Log("levelsInitData has error");					
				}				
			}			
		}		
	}
	string GetUrl_DataItem(string key){
		// Both lookups assume the entry and its "url" field exist.
		Dictionary<string,object> dic_Item= levelNameGroup[key] as Dictionary<string,object>;
		string str_Url=dic_Item["url"].ToString();

		return str_Url;

	}

	void InitButtons() {

		// There are four cases: a single page, the first of several pages, the last page, and a
		// middle page.
		if(page_count==1) {
			for(int i=0;i<levelCount;i++) {
				GameObject btnObj=Instantiate(btnPrefab,buttonsPos[i].transform.position,transform.rotation)as GameObject;			
				Btn_LevelMap btnLevelMapScript=btnObj.GetComponent<Btn_LevelMap>();		
				btnLevelMapScript.strNumber=(i+1).ToString();
				string levelName=levelNames[i];				
				
				string str_Url=GetUrl_DataItem(levelName);				
				btnLevelMapScript.levelSceneDataUrl=str_Url;
				btnLevelMapScript.levelName=levelName;			
			
				current_Btns.Add(btnObj);
			}
		}else if(current_page==1 && page_count>1) {
			// The first page of several always fills all 16 positions.
			for(int i=0;i<page_size;i++){
				GameObject btnObj=Instantiate(btnPrefab,buttonsPos[i].transform.position,transform.rotation)as GameObject;			
				Btn_LevelMap btnLevelMapScript=btnObj.GetComponent<Btn_LevelMap>();		
				btnLevelMapScript.strNumber=(i+1).ToString();
				string levelName=levelNames[i];				
				
				string str_Url=GetUrl_DataItem(levelName);	
				btnLevelMapScript.levelSceneDataUrl=str_Url;
				btnLevelMapScript.levelName=levelName;		
			
				current_Btns.Add(btnObj);	
			}
		}else if(current_page==page_count) {
			print("bbb");
			int k=0;
			// The last page starts after the full pages: with 20 levels, page 2 runs i from 16 to
			// 19, placed at positions 0 to 3 and numbered 17 to 20.
			int item_count=(page_count-1)*page_size;	
			for(int i=item_count;i<levelCount;i++) {
				GameObject btnObj=Instantiate(btnPrefab,buttonsPos[k].transform.position,transform.rotation)as GameObject;			
				Btn_LevelMap btnLevelMapScript=btnObj.GetComponent<Btn_LevelMap>();		
				btnLevelMapScript.strNumber=(i+1).ToString();
				string levelName=levelNames[i];				
				
				string str_Url=GetUrl_DataItem(levelName);	
				btnLevelMapScript.levelSceneDataUrl=str_Url;
				btnLevelMapScript.levelName=levelName;		
				
				current_Btns.Add(btnObj);	
				k++;
			}
		}else {	
			print("aaa");
			int k=0;
			// Middle page p covers indices (p-1)*16 through p*16-1; for example, page 2 covers 16
			// to 31.
			int item_count=(current_page-1)*page_size;	
			for(int i=item_count;i<page_size*current_page;i++) {
				GameObject btnObj=Instantiate(btnPrefab,buttonsPos[k].transform.position,transform.rotation)as GameObject;			
				Btn_LevelMap btnLevelMapScript=btnObj.GetComponent<Btn_LevelMap>();		
				// Numbers are global (i+1), so button names and save keys match the level across
				// pages.
				btnLevelMapScript.strNumber=(i+1).ToString();
				
				string levelName=levelNames[i];				
				
				string str_Url=GetUrl_DataItem(levelName);	
				btnLevelMapScript.levelSceneDataUrl=str_Url;
				btnLevelMapScript.levelName=levelName;		
				
				current_Btns.Add(btnObj);					
				k++;
			}
		} 
		
		SearchLevelBegin();

	}
	
	/// <summary>
	/// Scans from the last level down for the first with begin flag 1, re-saves it and highlights
	/// it; if none is begun, level 1 is marked begun and highlighted.
	/// </summary>
	void SearchLevelBegin() {
		bool first=false;
		for(int i=levelCount;i>0;i--) {
			if(GameManager.Instance().GetLevelBeign(GlobalVariable.gameLevel.ToString()+"_"+i.ToString())==1){
				GameManager.Instance().SaveLevelBeign(GlobalVariable.gameLevel.ToString()+"_"+i.ToString(),1);				
				Debug.Log("SearchLevelBegin2");				
				first=true;
				// The button is found by name, so the highlight appears only when that level is on
				// the current page.
				StartCoroutine(PlayParticle("btn"+i.ToString()));				
				break;
			}
		}
		if(!first){
				GameManager.Instance().SaveLevelBeign(GlobalVariable.gameLevel.ToString()+"_1",1);				
				Debug.Log("SearchLevelBegin1");				
				PlayParticle("btn1");
				StartCoroutine(PlayParticle("btn1"));				
				
		}
	}
	IEnumerator PlayParticle (string btnName) {				
		canNextClick=false;
		// This wait lets the new buttons run Start, which gives them their "btn"+n names, before
		// Find looks them up.
		yield return new WaitForSeconds(0.1f);
		GameObject btnObj=GameObject.Find (btnName);
		if(btnObj){
			Debug.Log ("btnName:"+btnName);
			btnObj.GetComponent<Btn_LevelMap>().ChangeColor();
			Instantiate (particle, btnObj.transform.position, btnObj.transform.rotation);
			SoundManager.PlaySFX(sound);
		}
		yield return new WaitForSeconds(0.2f);
		canNextClick=true;
	}
		
			void BtnNext_Click () {
				if(!canNextClick)return;
				ButtonsMiss();			
				current_page++;
				
				// Clamped to page_count, so Next on the last page rebuilds that same page.
				if(current_page>=page_count) current_page=page_count;
				GlobalVariable.levelMap_current_page=current_page;
				InitButtons();
				
				
			}	
	 		void BtPrev_Click () {
				if(!canNextClick)return;
				ButtonsMiss();
				
				current_page--;				
				// Clamped at 1, so Prev on the first page rebuilds page 1.
				if(current_page<=0) current_page=1;
				GlobalVariable.levelMap_current_page=current_page;
				InitButtons();	
			
	 		}	
	 
			

	
	/// <summary>
	/// Destroys every button of the current page and empties the list before a rebuild.
	/// </summary>
	void ButtonsMiss() {
		foreach(GameObject btnObj in current_Btns) {
			Destroy(btnObj);
		}
		current_Btns.Clear();
	}
	
	/// <summary>
	/// Like the other navigation clicks, this is guarded by the shared flag, so it runs at most
	/// once per scene.
	/// </summary>
	void ClickBack(){
		if(GlobalVariable.mapOfButtonHasClick)return;
		GlobalVariable.mapOfButtonHasClick=true;
		GameUtility.GoToSceneName("Level_Select");
	}

	void ClickSettingScene(){
		if(GlobalVariable.mapOfButtonHasClick)return;
		GlobalVariable.mapOfButtonHasClick=true;
		GameUtility.GoToSceneName("Setting");
	}
}
