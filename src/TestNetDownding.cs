/*
 * Downloads one fixed URL through Unity's cache as version 6, showing the same clipped progress
 * bar and percentage as the level loader, and hides the overlay afterwards. It logs whether that
 * version is cached both before and after the download.
 */
using UnityEngine;
using System.Collections;

public class TestNetDownding : MonoBehaviour {
	public GameObject netLoadingObjects;
	public tk2dClippedSprite loadingBlock;
	public tk2dTextMesh loadingProgressText;
	public float currentDownloadProgress;
	
	// Use this for initialization
	void Start () {
		netLoadingObjects.SetActive(true);
		StartCoroutine(DownloadAndCache());
	}
	void Update(){
	}
	
	
	void LoadingProcess(float value)
	{
		// Values above 1 are ignored; 0.5 shows half the bar.
		if(value>1f)return;
		
		Rect r = new Rect(0f,0f, value,1f);
		loadingBlock.ClipRect = r;
		
		
		loadingProgressText.text = string.Format("{0:P0}", value);
	}
	
	IEnumerator ShowProgress(WWW www)
	{
		while(!www.isDone)
		{
			Debug.Log(string.Format("Downloaded {0:P1}", www.progress));
			yield return new WaitForSeconds(.1f);
		}
		
		Debug.Log("Done");
	}
	
	IEnumerator DownloadAndCache(){

		string downloadDataUrl = "http://levels.example/index.php?c=appFDLevelData&m=levelDetail&appId=YOUR_APP_ID&levelName=levela_7&ver=1";
		while (!Caching.ready)
			yield return null;
		
		uint iCrc  = 1;
		
		// Comparing this check with the one after the download shows whether the download stored
		// the bundle in the cache.
		if(Caching.IsVersionCached(downloadDataUrl,6))
		{
			Debug.Log("have cache");
		}else{
			Debug.Log("no cache");
		}

		if(iCrc >0 ){
			// No CRC is passed, so the download is not checked against one. The loop only drives
			// the progress display, and the WWW is disposed at the end of the using block.
			using (WWW www = WWW.LoadFromCacheOrDownload(downloadDataUrl, 6))
			{
				while (!www.isDone){
					LoadingProcess(www.progress);
					Debug.Log(string.Format("Downloaded {0:P1}", www.progress));
					yield return null;
				}
			}
		}
		
		yield return new WaitForSeconds(0.5f);
		netLoadingObjects.SetActive(false);
		
		if(Caching.IsVersionCached(downloadDataUrl,6))
		{
			Debug.Log("have cache");
		}else{
			Debug.Log("no cache");
		}
	}
}
