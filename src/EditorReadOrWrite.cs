/*
 * Switches level authoring between export and import. Half a second after Start it activates
 * either the exporter, passing the level name as file name and the object count, or the scene data
 * loader with the level name. It deactivates whichever one is not used.
 */
using UnityEngine;

public class EditorReadOrWrite : MonoBehaviour {
	public GameObject editorReadData;
	public GameObject createSceneDataControl;
	public string levelName;
	public NeedReadOrWrite needReadOrWrite;

	public int needFindCount=1;
	public enum NeedReadOrWrite{
		Read,
		Write
	}

	/*
	 * 注意:此脚本可制作游戏关卡,可制作:
	 * 1,导出场景数据文件(write)
	 * 2,导入场景数据文件(read)
	 */


	
	void Start () {
		// An empty level name returns here, before Action is scheduled.
		if(levelName==string.Empty) {
			Debug.Log("EditorReadOrWrite: level name is not empty");
			return;
		}
		Invoke("Action",0.5f);
	}

	void Action () {
		// write file 
		if(needReadOrWrite==NeedReadOrWrite.Write){
			editorReadData.SetActive(true);
			editorReadData.GetComponent<EditorReadDataSaveFile>().dataFileName=levelName;
			editorReadData.GetComponent<EditorReadDataSaveFile>().needFindCount=needFindCount;
			createSceneDataControl.SetActive(false);
		}else{// read file
			editorReadData.SetActive(false);
			createSceneDataControl.SetActive(true);
			createSceneDataControl.GetComponent<CreateSceneDataControl>().levelName=levelName;			
		}
	}
}
