/*
 * Loads a downloadable level's scene content from an AssetBundle and hands it to the scene
 * controllers. Start reads the level's CRC and version from the app's level config JSON and builds
 * the download URL. DownloadAndCache1 first tries a bundle of the same name in StreamingAssets; if
 * that fails, DownloadAndCache2 fetches the cached or remote copy, but when nothing is cached a
 * reachability check runs first. CreateScenesObjects then builds the picture prefab, reads the
 * level's JSON config and initializes CreateSceneDataControl and LevelNet1_GameControl. A progress
 * bar shows while downloading, and the loading overlay is hidden at the end.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using MiniJSON_New;

public class SceneLoadNetDataControl : MonoBehaviour {
	public tk2dClippedSprite loadingBlock;
	public tk2dTextMesh loadingProgressText;

	[HideInInspector] public string levelName;
	public GameObject netLoadingObjects;
	public string downloadDataUrl;
	public Transform centerTS;
	Vector3 centerPostion;
	private string crc;
	private string level_version;
	public Camera camera;
	public float currentDownloadProgress;

	// Use this for initialization
	void Start () {
		netLoadingObjects.SetActive(true);
		levelName = GlobalVariable.current_levelName;
		centerPostion = centerTS.position;
		// This must run before the coroutine starts, because it fills crc, level_version and
		// downloadDataUrl, which both download steps read.
		ReadLevelDetailData();

		StartCoroutine(DownloadAndCache1());
	}
	void ReadLevelDetailData()
	{
		LoadAppConfig loadAppConfig = FindObjectOfType<LoadAppConfig>();
		if(loadAppConfig)
		{
			string levelsInitDataString = loadAppConfig.GetInitLevelData();

			if(levelsInitDataString.Length>0)
			{
				try{
					// The expected shape is a top-level object keyed by gameLevel, then by level
					// name, each entry holding "CRC" and "Ver", plus top-level "web_prex" and
					// "web_app". Any missing key throws, is caught, and leaves those fields unset.
					Dictionary<string, System.Object> dict = Json.Deserialize(levelsInitDataString) as Dictionary<string, System.Object>;
					Dictionary<string, System.Object> levelGroup = dict[GlobalVariable.gameLevel.ToString()] as Dictionary<string, System.Object>;
					Dictionary<string, System.Object> levelItem = levelGroup[levelName] as Dictionary<string, System.Object>;

					crc = levelItem["CRC"].ToString();
					level_version = levelItem["Ver"].ToString();

					string web_prex = dict["web_prex"] as string;
					string web_app = dict["web_app"] as string;

					downloadDataUrl = web_prex + "://" + web_app + levelName.ToLower() + "." + level_version;

					Debug.Log("web downloadDataUrl : "  + downloadDataUrl);
				}catch{
					Debug.Log("levelsInitData has error");
				}
			}
		}
	}

	void LoadingProcess(float value)
	{
		// Values above 1 are ignored. A value of 0.42 clips the bar to 42% of its width, and the
		// text shows it as a whole percentage.
		if(value>1f)return;
		
		Rect r = new Rect(0f,0f, value,1f);
		loadingBlock.ClipRect = r;
		
		
		loadingProgressText.text = string.Format("{0:P0}", value);
	}

	IEnumerator DownloadAndCache1()
	{
		bool hasLocalBundle = false;

		int iVersion = 0;
		// An unset or non-numeric version leaves iVersion at 0.
		int.TryParse(level_version, out iVersion);

		Debug.Log("check local has bundle ?");
		string filename= levelName.ToLower() + "." + level_version;
		string bundleUrl = "file://" + System.IO.Path.Combine(Application.streamingAssetsPath,filename);
		using (WWW WWWLocal = WWW.LoadFromCacheOrDownload(bundleUrl, iVersion))
		{
			yield return WWWLocal;
			if(WWWLocal.error != null){
				Debug.Log("local bundle not found1: " + bundleUrl);
				hasLocalBundle = false;
			}else{
				AssetBundle localbundle = WWWLocal.assetBundle;
				if(localbundle)
				{
					Debug.Log("load local bundle1: "+bundleUrl);
					CreateScenesObjects(localbundle);

					// Unload(false) releases the bundle but keeps the objects already instantiated
					// from it.
					localbundle.Unload(false);
					hasLocalBundle = true;
					netLoadingObjects.SetActive(false);
				}else{
					Debug.Log("local bundle not found2: " + bundleUrl);
					hasLocalBundle = false;
				}
			}
		}


		if(!hasLocalBundle)
		{
			// This is reached only without a usable local bundle; it checks Unity's cache for this
			// URL and version.
			if (Caching.IsVersionCached(downloadDataUrl,iVersion))
			{
				Debug.Log("have cache");
				StartCoroutine(DownloadAndCache2());
			}
			else{
				Debug.Log("no cache");
				Debug.Log(".... no cache and local bundle not found, Check network");
				// A GET to a fixed external site probes connectivity. An exception means the user
				// gets a dialog whose OK button returns to the map, and nothing is loaded.
				HTTP.Request request = new HTTP.Request("GET", "http://www.baidu.com");
				yield return request.Send();
				if (request.exception == null)
				{
					Debug.Log(request.response.status);
					Debug.Log("network can connect");

					StartCoroutine(DownloadAndCache2());
				}
				else{
					Debug.Log(request.exception);
					Debug.Log("network connect fail");


					string notiText = GameUtility.LocalizedString("NetWorkFailed");
					string helpBtn1 = GameUtility.LocalizedString("OK1");

					NativeDialogs.Instance.ShowMessageBox(notiText,string.Empty, new string[]{helpBtn1}, false, (string result) => {
						//result will be the clicked item which you might want to match against the strings passed in above
						if (result == helpBtn1) { 
							LevelNet1_GameControl gameControl = FindObjectOfType(typeof(LevelNet1_GameControl)) as LevelNet1_GameControl;
							if(gameControl)
							{
								Debug.Log("gameControl.ClickBackToMap()");
								gameControl.ClickBackToMap();
							}
						}
					});
				}
			}
		}
	}

	IEnumerator DownloadAndCache2(){
		// Wait for the Caching system to be ready
		while (!Caching.ready)
			yield return null;
		
		uint iCrc  = 0;
		uint.TryParse(crc, out iCrc);
		
		int iVersion = 0;
		int.TryParse(level_version, out iVersion);
		
		// A CRC of 0, whether missing or unparsable, skips loading entirely, but the overlay is
		// still hidden after the delay.
		if(iCrc >0 ){
			// Passing the CRC makes Unity check the downloaded bundle against it.
			using (WWW www = WWW.LoadFromCacheOrDownload(downloadDataUrl, iVersion,iCrc))
			{
				// Polls once per frame to update the progress bar and currentDownloadProgress.
				while (!www.isDone){
					LoadingProcess(www.progress);
					currentDownloadProgress = www.progress;
					Debug.Log("== currentDownloadProgress:" + currentDownloadProgress.ToString());
					yield return null;
				}
				
				// On a download error, it falls back to the StreamingAssets bundle with the same
				// file name.
				if(www.error != null){
					Debug.Log("WWW download had an error:" + www.error);
					
					string filename= levelName.ToLower() + "." + level_version;
					string bundleUrl = "file://" + System.IO.Path.Combine(Application.streamingAssetsPath,filename);
					using (WWW WWWLocal = WWW.LoadFromCacheOrDownload(bundleUrl, iVersion))
					{
						yield return WWWLocal;
						AssetBundle localbundle = WWWLocal.assetBundle;
						CreateScenesObjects(localbundle);
						if(localbundle)
						{
							localbundle.Unload(false);
						}
						Debug.Log("load local bundle2: "+ bundleUrl);
					}
				}else{
					AssetBundle assetBundle = www.assetBundle;
					CreateScenesObjects(assetBundle);
					
					
					assetBundle.Unload(false);
				}
			}
		}else{
			Debug.Log("Level Detail Data CRC is 0");
		}
		
		// The overlay is hidden half a second after either branch finishes.
		yield return new WaitForSeconds(0.5f);
		netLoadingObjects.SetActive(false);
	}


	GameObject LoadAsset_GameObject(string assetPath,AssetBundle assetBundle){
		GameObject o = null;

		try {
			// Only the file name without extension is used as the asset name, so
			// "NetDataPrefabs/LevelA_7/Net_Pics.prefab" loads "Net_Pics". Exceptions are swallowed
			// and null is returned.
			assetPath = "Assets/GameApp/"+assetPath;
			string assetName = Path.GetFileNameWithoutExtension(assetPath);
			
			o = assetBundle.LoadAsset(assetName) as GameObject;
			if (o == null) {
				Debug.LogError("Asset not found at AssetBundle: " + assetName);
			}
		} catch {
		}


		return o;
	}

	string LoadAsset_TextAsset(string assetPath,AssetBundle assetBundle){
		TextAsset o = null;
		
		assetPath = "Assets/GameApp/"+ assetPath;
		string assetName = Path.GetFileNameWithoutExtension(assetPath);
		
		o = assetBundle.LoadAsset(assetName) as TextAsset;
		if (o == null) {
			Debug.Log("Asset not found at AssetBundle: " + assetName);
		}
		
		return o.ToString();
	}

	/// <summary>
	/// Creates the picture prefab at centerTS's start position and gives the ErrorControlForNet on
	/// its first two children this camera. Errors there are logged and do not stop the config step
	/// that follows.
	/// </summary>
	void CreateScenesObjects(AssetBundle bundle){

		try{
			GameObject Net_PicsObject = LoadAsset_GameObject("NetDataPrefabs/"+ levelName + "/Net_Pics.prefab",bundle);
			GameObject Net_Pics= Instantiate(Net_PicsObject, centerPostion, transform.rotation) as GameObject;
			if(Net_Pics){
				Net_Pics.name = "Net_Pics";
				//Net_ErrorGroup
				var child =Net_Pics.transform.GetChild(0);
				child.GetComponent<ErrorControlForNet>().camera = camera;
				
				child =Net_Pics.transform.GetChild(1);
				child.GetComponent<ErrorControlForNet>().camera = camera;
				
			}else{
				Debug.Log("not find net_Pics");
			}
		} catch(Exception e) {
			Debug.Log(e.ToString());
		}
		
		//SetConfigJson Scene
		string sceneJsonDataString= LoadAsset_TextAsset("CreateNetDataConfigs/" + levelName + ".json",bundle);
		Debug.Log(sceneJsonDataString);
		CreateSceneDataControl createSceneDataControl = FindObjectOfType(typeof(CreateSceneDataControl)) as CreateSceneDataControl;
		if(createSceneDataControl){
			createSceneDataControl.InitSceneFromNetData(sceneJsonDataString);
		}else{
			Debug.Log("Can not Find CreateSceneDataControl");
		}
		
		LevelNet1_GameControl gameControl = FindObjectOfType(typeof(LevelNet1_GameControl)) as LevelNet1_GameControl;
		if(gameControl)
		{
			// Looks up one object per counted slot by name ("quan1R", "quan2R", ...); a slot whose
			// object is missing stays null. The array is assigned only when the count is above 0.
			int group1_count = ReadJsonData_quanCount(sceneJsonDataString, "group1_count");
			GameObject[] quanRightArray = new GameObject[group1_count];
			for(int i=0;i<quanRightArray.Length;i++){
				GameObject objQuanR = GameObject.Find("quan" + (i+1).ToString() + "R");
				if(objQuanR){
					quanRightArray[i] = objQuanR;
				}

			}

			if(quanRightArray.Length > 0){
				gameControl.quanRight = quanRightArray;
			}


			gameControl.needCount = group1_count;
			gameControl.InitData();
		}else{
			Debug.Log("Can not Find LevelNet1_GameControl");
		}
	}
	
	int ReadJsonData_quanCount(string configData,string key)
	{
		Dictionary<string,object> dict= Json.Deserialize(configData) as Dictionary<string,object>;
		// The key's value must be stored as a JSON string of digits; for example, "group1_count":
		// "5" returns 5.
		string result = dict[key] as string;
		
		return int.Parse(result);
	}
}
