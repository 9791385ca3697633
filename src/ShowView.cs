/*
 * Schedules CallLevelTip to run 0.8 s after Start.
 */
using UnityEngine;

public class ShowView : MonoBehaviour {

	public GameObject[] go;
	public GameObject particle;
	public AudioClip sound;
	void Start () {
		Invoke("CallLevelTip",0.8f);
	}
	
	void CallLevelTip () {		
	}
}
