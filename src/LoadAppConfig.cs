/*
 * Decides where the level init data comes from. WebDataInit reads the bundled config version.
 * LoadAppConfigData then compares the config version stored in PlayerPrefs (or bundled) with the
 * level data version saved by the last parse. Equal config versions load the bundled level file, a
 * newer one downloads an asset bundle, and an older one leaves the data unchanged.
 * GetInitLevelData later parses the result, records its version and falls back to the bundled file
 * on any error.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class LoadAppConfig : MonoBehaviour
{
	/// <summary>
	/// Set by WebDataInit and cleared on every finishing path; while it is true, WebDataInit
	/// returns at once.
	/// </summary>
	public bool isLoading = false;
	string appConfigDataUrl = string.Empty;
	
	string configData = string.Empty;
	
	/// <summary>
	/// TryParse writes 0 when Ver is missing or not a number, so this initial 1 is always
	/// overwritten.
	/// </summary>
	int configData_version = 1;

	string levelsInitData = string.Empty;
	
	public void WebDataInit()
	{
		// have init not used online config.
		if(isLoading) return;
		Debug.Log("App Begin GetLocal_NewConfigData:" + GetLocal_NewConfigData());

		// If the bundled file lacks Ver, GetKeyValueForConfig retries against the PlayerPrefs
		// copy.
		string sConfigData_version = GetKeyValueForConfig("Ver",Resources.Load("configData").ToString());
		int.TryParse(sConfigData_version, out configData_version);
		isLoading = true;
		StartCoroutine(LoadAppConfigData());
	}

	string GetLocal_NewConfigData(){

		// Returns the config saved after the last successful download, or the bundled configData
		// text when none was saved.
		return PlayerPrefs.GetString("Local_NewConfigData", Resources.Load("configData").ToString());
	}
	
	IEnumerator LoadAppConfigData() 
	{
		Debug.Log("... LoadAppConfigData ......");
		
		Debug.Log("LoadAppConfigData: " + appConfigDataUrl);

			configData = GetLocal_NewConfigData();

			Debug.Log("load app config www fail, GetLocal_NewConfigData:" + configData);

			string crc = GetKeyValueForConfig("CRC",configData);
			string version_net_config = GetKeyValueForConfig("Ver",configData);

			int iVersion_net_config = 0;
			int.TryParse(version_net_config, out iVersion_net_config);
			// download new config
			int haveDown_levelData_ver = PlayerPrefs.GetInt("levelData_ver",0);
			// Example with a stored config Ver of 3 and a saved level version of 2: a bundled
			// version of 3 loads levelsInitData_3 from Resources, while a bundled version of 2
			// downloads version 3. With a saved version of 4, levelsInitData is left as it is.
			if(iVersion_net_config >= haveDown_levelData_ver)
			{
				if(configData_version == iVersion_net_config)
				{
					isLoading = false;
					Debug.Log("configData_version == iVersion_net_config (" + configData_version + ")");
					Debug.Log("... is loading end ...");

					levelsInitData = Resources.Load("levelsInitData_" + configData_version.ToString()).ToString();
				}
				else
				{
					Debug.Log("iVersion_net_config (" + iVersion_net_config.ToString() + ") > haveDown_levelData_ver (" + haveDown_levelData_ver.ToString()+ ") Download Init Level Data...");
					StartCoroutine(Download_InitLevelData(iVersion_net_config,crc));
				}
			}
			else
			{
				Debug.Log("iVersion_net_config (" + iVersion_net_config.ToString() + ") < haveDown_levelData_ver (" + haveDown_levelData_ver.ToString() + ") Use Local Init Level Data...");
				isLoading = false;
				Debug.Log("... is loading end ...");
			}

				// Yields once so that the method runs as a coroutine.
				yield return new WaitForSeconds(0);
	}

	IEnumerator Download_InitLevelData(int version, string crc)
	{
		// Start a download of the given URL
		string levelData_url = string.Empty;

		string web_prex = GetKeyValueForConfig("web_prex",configData);
		levelData_url = web_prex + "://" + GetKeyValueForConfig("initLevelData",configData) + GlobalVariable.AppleAppId ;
			
		
		levelData_url += "&ver=" + version.ToString();
		Debug.Log(levelData_url);
		// Wait for Caching system to be ready
		while (!Caching.ready)
		{// wait one frame
			// Polls once per frame until Unity's cache is ready, which LoadFromCacheOrDownload
			// needs.
			yield return null;
		}
		uint iCrc = 0;
		// A CRC of 0, or one that fails to parse (TryParse gives 0), skips the download and leaves
		// levelsInitData unchanged.
		uint.TryParse(crc, out iCrc);
		// Load the levelData assetBundle from the given URL
		if(iCrc > 0){
			// Unity caches the bundle by URL and version and checks the CRC against the downloaded
			// bundle.
			using (WWW www = WWW.LoadFromCacheOrDownload(levelData_url, version, iCrc))
			{
				float currentDownloadProgress = 0.0f;

				// wait until the download is done
				while(!www.isDone ){
					currentDownloadProgress = www.progress;
					Debug.Log("== currentDownloadProgress:" + currentDownloadProgress.ToString());
					yield return null;
				}

				if(www.error!=null){
					Debug.Log("WWW download had an error levelData_url :" + levelData_url);
					Debug.Log("WWW download had an error:" + www.error);
					// use local levels.
					levelsInitData = GetLocalInitLevelData("main_levels." + configData_version.ToString(), configData_version);
				}else{
						AssetBundle bundle = www.assetBundle;
						
							www.Dispose();
							// Expects a TextAsset named after the version, for example
							// levelsInitData_3.json for version 3.
							TextAsset data = bundle.LoadAsset("levelsInitData_" + version.ToString() + ".json") as TextAsset;

						levelsInitData = data.ToString();

						// The config is saved only after a bundle loads, so the next run reads
						// this config's Ver and CRC from PlayerPrefs.
						PlayerPrefs.SetString("Local_NewConfigData", configData);

							Debug.Log("Download_InitLevelData:" + levelsInitData);
							// Unload(false) frees the bundle but keeps the text already read out
							// of it.
							bundle.Unload(false);
				}

			}
		}else
		{
			Debug.Log("InitLevelData CRC is 0");
		}

		// Reached after success, after a download error and after a zero CRC alike.
		isLoading = false;

		Debug.Log("... is loading end ...");
		
	}

	public string GetInitLevelData()
	{
		try
		{
			// The Ver in the chosen data becomes the saved levelData_ver that LoadAppConfigData
			// compares against on the next start.
			Dictionary<string, object> dicJson =MiniJSON_New.Json.Deserialize(levelsInitData) as Dictionary<string, object>;
			
			string sconfigVersion =  dicJson["Ver"].ToString();
			
			PlayerPrefs.SetInt("levelData_ver",int.Parse(sconfigVersion));
		}
		catch(Exception e)
		{
			// Empty data, bad JSON or a missing or non-numeric Ver all land here. The bundled file
			// for configData_version is swapped in, and the saved version is left unchanged.
			Debug.Log(e.ToString());
			levelsInitData = GetLocalInitLevelData("main_levels." + configData_version.ToString(), configData_version);
		}

		int levelVersion = PlayerPrefs.GetInt("levelData_ver",0);

		Debug.Log("= GetInitLevelData( levelData_ver = " + levelVersion + "): \n" + levelsInitData);
		return levelsInitData;
	}

	/// <summary>
	/// Looks the key up in the given JSON. If the key is absent or parsing throws, it falls back to
	/// the saved-or-bundled config and overwrites configData with it. Returns an empty string if
	/// neither source has the key.
	/// </summary>
	string GetKeyValueForConfig(string skey, string input)
	{
		string sValue = string.Empty;
		try
		{
			Hashtable jsonArray = MiniJsonExtensions.hashtableFromJson(input);
			if(jsonArray.ContainsKey(skey))
			{
				sValue = jsonArray[skey].ToString();
			}else
			{
				configData = GetLocal_NewConfigData();
				Debug.Log("GetLocal_NewConfigData:" + configData);
				Hashtable local_jsonArray = MiniJsonExtensions.hashtableFromJson(configData);
				if(local_jsonArray.ContainsKey(skey))
				{
					sValue = local_jsonArray[skey].ToString();
				}
				
			}
		}
		catch{
			configData = GetLocal_NewConfigData();
			Debug.Log("GetLocal_NewConfigData:" + configData);
			Hashtable local_jsonArray = MiniJsonExtensions.hashtableFromJson(configData);
			if(local_jsonArray.ContainsKey(skey))
			{
				sValue = local_jsonArray[skey].ToString();
			}
		}
		return sValue;
	}


	public void ReDownData()
	{
		WebDataInit();
	}

	private string GetLocalInitLevelData(string filename, int version)
	{

		// Only version picks the resource; for example, 2 loads levelsInitData_2.
		string localInitLevelData = Resources.Load("levelsInitData_" + version.ToString()).ToString();
			Debug.Log("== GetLocalInitLevelData (" + version.ToString() + "): " + localInitLevelData);
		
           
		return localInitLevelData;
	}
}
