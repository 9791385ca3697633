/*
 * Places the in-house ad banner. The first instance to start creates the banner from a prefab at
 * targetPositon, keeps it across scenes and slides it in from below. Later instances find that
 * banner by name and move it back in. In both cases keys come from the bundled ourAdsData JSON,
 * chosen by screen ratio and language suffix. When userLocal is "1" the banner shows a bundled
 * picture. Otherwise it gets an http URL and MD5 to fetch, with the bundled picture as fallback.
 */
using UnityEngine;
using System.Collections;

public class OurAdsData : MonoBehaviour 
{
	/// <summary>
	/// Static across scenes; it pairs with the object name OurAdsHomeItem, which later lookups rely
	/// on.
	/// </summary>
	public static bool IsHaveOurAdsPageItem = false;
	
	public GameObject ourAdsPageItemPrefab;
	public Transform targetPositon;
	private GameObject clone;
	
	/// <summary>
	/// JSON text read in Start; GetKeyValue(string) parses it again on every call.
	/// </summary>
	string myData = string.Empty;
	
	void Start () 
	{

		myData = GetDataConfig();
		if(!IsHaveOurAdsPageItem)
		{
			Debug.Log("myData:" + myData);
			
			clone = (GameObject)Instantiate(ourAdsPageItemPrefab,targetPositon.position,this.transform.rotation);
			clone.name = "OurAdsHomeItem";
			IsHaveOurAdsPageItem = true;
			
			OurAdsPageItem ourAdsPageItemScript = clone.GetComponent<OurAdsPageItem>();
			// MoveInScreen looks this name up in each scene and skips the slide when it is absent.
			ourAdsPageItemScript.refAdsPositionName = targetPositon.gameObject.name;
			
			// The key is prefix + ratio tag + language suffix, e.g. "picUrl-ipad" followed by the
			// suffix on a 4:3 screen.
			string spicUrl = GetKeyValue("picUrl" + GetIsIpadStr() + GlobalVariable.GetOSLanguageSuffix());
			
			string spicmd5 = GetKeyValue("picUrlMd5" + GetIsIpadStr() + GlobalVariable.GetOSLanguageSuffix());
			
			string skeyUserLocal = GetKeyValue("userLocal");

			if(skeyUserLocal == "1")
			{
				// load local Data first.
				string localDataConfig = GetLocalDataConfig();
				
				// In this branch the bundled picture is shown at once and nothing is fetched.
				ourAdsPageItemScript.localPic = GetKeyValue("picUrl" + GetIsIpadStr() + GlobalVariable.GetOSLanguageSuffix(), localDataConfig);
				
				ourAdsPageItemScript.UseInitLocalData();
			}else
			{
		
				// The scheme is added here, so the config value holds only the host and path.
				ourAdsPageItemScript.picUrl = "http://" + spicUrl;
				
				print(ourAdsPageItemScript.picUrl);
				
				ourAdsPageItemScript.strMd5hash = spicmd5 ;
		 
				// load local Data first.
				string localDataConfig = GetLocalDataConfig();
				
				// Set before WebDataInit because a failed download falls back to UseInitLocalData,
				// which loads this bundled picture.
				ourAdsPageItemScript.localPic = GetKeyValue("picUrl" + GetIsIpadStr() + GlobalVariable.GetOSLanguageSuffix(), localDataConfig);
				
				ourAdsPageItemScript.WebDataInit();
			}
		
			// The first appearance uses InitMoveInScreen, which slides up from below. The reuse
			// path calls MoveInScreen instead.
			ourAdsPageItemScript.InitMoveInScreen();
			DontDestroyOnLoad(clone);
			
		}else{
			Debug.Log("myData:" + myData);
			
			// Reuse path: repeats the same setup on the surviving banner, or does nothing if the
			// banner is not found.
			GameObject ourAds = GameObject.Find("OurAdsHomeItem");
			if(ourAds)
			{
				OurAdsPageItem ourAdsPageItemScript = ourAds.GetComponent<OurAdsPageItem>();
				
				string spicUrl = GetKeyValue("picUrl" + GetIsIpadStr() + GlobalVariable.GetOSLanguageSuffix());
			
				string spicmd5 = GetKeyValue("picUrlMd5" + GetIsIpadStr() + GlobalVariable.GetOSLanguageSuffix());

				string skeyUserLocal = GetKeyValue("userLocal");

				if(skeyUserLocal == "1")
				{
					// load local Data first.
					string localDataConfig = GetLocalDataConfig();
					
					ourAdsPageItemScript.localPic = GetKeyValue("picUrl" + GetIsIpadStr() + GlobalVariable.GetOSLanguageSuffix(), localDataConfig);
					
					ourAdsPageItemScript.UseInitLocalData();
				}else
				{
				ourAdsPageItemScript.picUrl = "http://" + spicUrl;
				
				print(ourAdsPageItemScript.picUrl);
				
				ourAdsPageItemScript.strMd5hash = spicmd5 ;
				
					// load local Data first.
					string localDataConfig = GetLocalDataConfig();
					
					ourAdsPageItemScript.localPic = GetKeyValue("picUrl" + GetIsIpadStr() + GlobalVariable.GetOSLanguageSuffix(), localDataConfig);
					
					ourAdsPageItemScript.WebDataInit();
				}
				
				ourAdsPageItemScript.MoveInScreen();
			}
			
			
			
		}
	}
	
	string GetIsIpadStr()
	{
		string ipadStr = "-iphone";
		// 4:3 screens count as iPad; every other ratio uses the -iphone tag.
		if (AspectRatios.GetAspectRatio() == AspectRatio.Aspect4by3)
		{
			ipadStr = "-ipad";
		}
		else
		{
			ipadStr = "-iphone";
		}
		return ipadStr;
	}
	
	/// <summary>
	/// Returns the bundled ourAdsData text from Resources.
	/// </summary>
	string GetDataConfig()
	{
		string configData = string.Empty;
		
		if(configData == string.Empty || configData == "local" || configData == null)
		{
			configData = Resources.Load("assets/ourAdsData").ToString();		
		}
		
		return configData;
	}
	
		string GetLocalDataConfig()
	{
		string localDataConfig = Resources.Load("assets/ourAdsData").ToString();
		
		return localDataConfig;
	}
	
	string GetKeyValue(string skey)
	{
		string sValue = string.Empty;
		Hashtable jsonArray = MiniJsonExtensions.hashtableFromJson(myData);
		if(jsonArray.ContainsKey(skey))
		{
			sValue = jsonArray[skey].ToString();
		}
		return sValue;
	}
	
	string GetKeyValue(string skey, string input)
	{
		string sValue = string.Empty;
		Hashtable jsonArray = MiniJsonExtensions.hashtableFromJson(input);
		if(jsonArray.ContainsKey(skey))
		{
			sValue = jsonArray[skey].ToString();
		}
		return sValue;
	}



	/// <summary>
	/// Both move calls find the banner by name, so they work from any scene and do nothing when it
	/// is absent.
	/// </summary>
	public void OurAdsMoveOutScreen()
	{
		GameObject ourAds = GameObject.Find("OurAdsHomeItem");
		if(ourAds)
		{
			ourAds.GetComponent<OurAdsPageItem>().MoveOutScreen();
		}
	}

	public void OurAdsMoveInScreen()
	{
		Debug.Log("OurAdsMoveInScreen");
		GameObject ourAds = GameObject.Find("OurAdsHomeItem");
		if(ourAds)
		{
			ourAds.GetComponent<OurAdsPageItem>().MoveInScreen();
		}

	}
}
