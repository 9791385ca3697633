/*
 * Resolves levelIdx to a scene name on Start; GoToLevel records the index and loads that scene,
 * and SetNoClick disables the collider.
 */
using UnityEngine;

public class LevelBtnControl : MonoBehaviour {
	public string spriteName;
	public int levelIdx=1;


	string levelName;

	void Start () {
		levelName=GlobalVariable.levelNames[levelIdx];		
	}

	void SetNoClick () {
		BoxCollider box=GetComponent<BoxCollider>();
		if(box)box.enabled=false;
	}

	void GoToLevel () {	
		GlobalVariable.current_levelId=levelIdx;
		GameUtility.GoToSceneName(levelName);
	}
}
