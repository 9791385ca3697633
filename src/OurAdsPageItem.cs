/*
 * Runs the persistent ad banner: loads its picture, makes a tk2d sprite from it and slides it on
 * and off screen with HOTween. WebDataInit reuses a file under the save path named by the URL's
 * last segment. If that file is missing, it downloads the picture, re-encodes it as PNG, saves it
 * and shows it. A failed request falls back to the bundled picture named by localPic. The
 * in-slides carry the id OurAdsMoveInScreen so MoveOutScreen can pause them, and hasMoveOutScreen
 * records which slide finished last.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;
using Holoville.HOTween;



public class OurAdsPageItem : MonoBehaviour
{
	/// <summary>
	/// Set at the start of InitMoveInScreen and when MoveOutScreen ends; cleared when either
	/// in-slide completes.
	/// </summary>
	public bool hasMoveOutScreen = false;
	
	public string picUrl = string.Empty;
	public string localPic = string.Empty;
	
	public string strMd5hash = string.Empty;
	
	public float delayShow = 2.0f;
	
	public string refAdsPositionName = "OurAdsRef";
	
	private string destFile = string.Empty;
	
	private tk2dBaseSprite spriteInstance = null;
	private tk2dSpriteCollectionData spriteCollectionInstance = null;
	
	public void WebDataInit()
	{
		string fileName = string.Empty;
		// The file name is everything after the last '/'; ".../ads/pic_2.png" gives "pic_2.png",
		// and a URL with no '/' is used whole.
		fileName = picUrl.Substring(picUrl.LastIndexOf( '/' ) + 1);
		destFile = GameUtility.GetSaveFilePath() + "/" + fileName;
		// check have pic?
		if(System.IO.File.Exists(destFile))
		{
			// An existing file is shown as is, with no request.
			LoadLocalData();
		}else
		{
			StartCoroutine(LoadWebData());
		}
	}
	
	void LoadLocalData()
	{
		Debug.Log("LoadLocalData");
		string fileName = picUrl.Substring(picUrl.LastIndexOf( '/' ) + 1);
		destFile = GameUtility.GetSaveFilePath() + "/" + fileName;
		
		
		
		byte[] data = File.ReadAllBytes(destFile);
		
		// LoadImage replaces the 256x256 size with the image's own.
		Texture2D runtimeTexture1 = new Texture2D(256, 256, TextureFormat.RGBA32, false);	
		
		runtimeTexture1.LoadImage(data);
		runtimeTexture1.Apply();
		
		ShowAds(runtimeTexture1);
	}
	
	public void UseInitLocalData()
	{
		Debug.Log("UseInitLocalData");
		
		// Resources path, e.g. localPic "pic_a" gives "assets/pic_a"; Resources.Load returns null
		// when no such asset exists.
		destFile = "assets/" + localPic;
		Debug.Log(destFile);
		Texture2D runtimeTexture1 = Resources.Load(destFile) as Texture2D;
		
		
		
		ShowAds(runtimeTexture1);
		
	}
	
	IEnumerator LoadWebData()
	{
		Debug.Log("LoadWebData");
		string fileName = picUrl.Substring(picUrl.LastIndexOf( '/' ) + 1);
		destFile = GameUtility.GetSaveFilePath() + "/" + fileName;
		
		HTTP.Request r = new HTTP.Request("GET", picUrl); 
		
		yield return r.Send();
		
		// Only status 200 without an exception counts as success; any other status, e.g. 404,
		// takes the bundled-picture path.
		if (r.exception == null && r.response.status == 200) 
		{
			Debug.Log(r.response.status);
			
			Texture2D runtimeTexture1 = new Texture2D(256, 256, TextureFormat.RGBA32, false);	
			runtimeTexture1.LoadImage( r.response.Bytes );
			runtimeTexture1.Apply();
			
			
			// The saved file is PNG whatever format was downloaded, yet keeps the URL's file name.
			byte[] imgBytes = runtimeTexture1.EncodeToPNG(); 
			
			Destroy(runtimeTexture1);
			
			
			// Creates the save folder on first use so WriteAllBytes has a directory to write into.
			if (!Directory.Exists(GameUtility.GetSaveFilePath()))
			{
				Directory.CreateDirectory(GameUtility.GetSaveFilePath());
			}
			
			destFile = GameUtility.GetSaveFilePath() + "/" + fileName;
			
			File.WriteAllBytes (destFile, imgBytes);
			
			
			// Rebuilds the shown texture from the saved file, the same way LoadLocalData does.
			byte[] data = File.ReadAllBytes(destFile);
			
					Texture2D runtimeTexture2 = new Texture2D(256, 256, TextureFormat.RGBA32, false);	
					runtimeTexture2.LoadImage(data);
					runtimeTexture2.Apply();
					
					ShowAds(runtimeTexture2);
					
			Debug.Log("create photo success:" + fileName);
		}
		else 
		{
			Debug.Log(r.exception);
			Debug.Log("create photo fail");
			
			Debug.Log("LoadInitLocalData Pic");
			
			UseInitLocalData();
		}
		
	}
	
	private void ShowAds(Texture2D runtimeTexture1)
	{
		// 100 pixels per unit, so a 256-pixel-wide picture spans 2.56 units.
		tk2dSpriteCollectionSize SpriteCollectionSize = tk2dSpriteCollectionSize.PixelsPerMeter(100);
		
		Rect r = new Rect(0, 0, runtimeTexture1.width, runtimeTexture1.height);
		
		Vector2 anchor_point = new Vector2(r.width / 2, r.height / 2);
		
		
		tk2dSpriteFromTexture pictureTextureData = GetComponent<tk2dSpriteFromTexture>();
		// Builds a sprite collection from the texture through this object's tk2dSpriteFromTexture,
		// anchored at its centre.
		pictureTextureData.Create(SpriteCollectionSize, runtimeTexture1, tk2dBaseSprite.Anchor.MiddleCenter);
		
		spriteInstance  = GetComponent<tk2dSprite>();
		
		// Switches the generated collection's first material to a premultiplied-alpha shader to
		// match the premultipliedAlpha flag.
		spriteInstance.Collection.premultipliedAlpha = true;
		spriteInstance.Collection.materialInsts[0] = new Material(Shader.Find("tk2d/PremulVertexColor"));
		
		spriteInstance.MakePixelPerfect();
		spriteCollectionInstance = spriteInstance.Collection;
		
		// Draws above sprites in the same sorting layer that have a lower order.
		GetComponent<tk2dSprite>().SortingOrder = 500;
	}
	
	/// <summary>
	/// Lowercase hex MD5, two characters per byte, so 16 bytes give 32 characters.
	/// </summary>
	private string ComputeHashValue(byte[] inputData)
	{
		
		MD5 md5Hasher = MD5.Create();
		byte[] data = md5Hasher.ComputeHash(inputData);
		StringBuilder sBuilder = new StringBuilder(data.Length * 2);
		
		for (int i = 0; i < data.Length; i++)
		{
			sBuilder.Append(data[i].ToString("x2"));
		}
		
		string hash = sBuilder.ToString();
		Debug.Log(hash);
		md5Hasher.Clear();
		return hash;
	}
	/// <summary>
	/// Case-insensitive ordinal match, so "AB12" equals "ab12".
	/// </summary>
	bool VerifyMd5Hash(string input, string hash)
	{
		StringComparer comparer = StringComparer.OrdinalIgnoreCase;
		
		if (0 == comparer.Compare(input, hash))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public void MoveOutScreen()
	{
		// Pauses a waiting or running in-slide so that it stops pulling the banner back while this
		// one moves it out.
		HOTween.Pause ("OurAdsMoveInScreen");
		
		TweenParms tweenParms = new TweenParms();
		// Relative move: 4 units down from the banner's current position, over 0.2 seconds.
		tweenParms.Prop("position", new Vector3(0f, -4f, 0f),true);

		tweenParms.AutoKill(true);
		tweenParms.Ease(EaseType.Linear);
		tweenParms.Loops(1, LoopType.Yoyo);
		tweenParms.Delay(0f);
		tweenParms.OnComplete(MoveOutScreenEnd);
		HOTween.To (transform, 0.2f, tweenParms);
	}
	
	void MoveOutScreenEnd()
	{
		hasMoveOutScreen = true;
	}
	
	public void MoveInScreen()
	{
		// The target position comes from the reference object in the current scene; without it,
		// only the scale changes.
		GameObject refAds = GameObject.Find(refAdsPositionName);
		if(refAds)
		{
			TweenParms tweenParms = new TweenParms();
			tweenParms.Id("OurAdsMoveInScreen");
			tweenParms.Prop("position", refAds.transform.position,false);
			
			tweenParms.AutoKill(true);
			tweenParms.Ease(EaseType.Linear);
			tweenParms.Loops(1, LoopType.Yoyo);
			tweenParms.Delay(delayShow);
			tweenParms.OnComplete(MoveInScreenEnd);
			HOTween.To (transform, 0.2f, tweenParms);
		}
		
		// Resets the scale to 0.6 at once, undoing the 0.7 press scale that GoToOurAdsPage sets.
		this.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
	}
	
	void MoveInScreenEnd()
	{
		hasMoveOutScreen = false;
	}
	
	
	public void InitMoveInScreen()
	{
		hasMoveOutScreen = true;
		
		TweenParms tweenParms = new TweenParms();
		tweenParms.Id("OurAdsMoveInScreen");
		tweenParms.Prop("position", new Vector3(0f, -4f, 0f),true);
		
		tweenParms.AutoKill(true);
		tweenParms.Ease(EaseType.Linear);
		tweenParms.Loops(1, LoopType.Yoyo);
		tweenParms.Delay(delayShow);
		tweenParms.OnComplete(InitMoveInScreenEnd);
		// A From tween: the banner jumps 4 units below its placed position, then after delayShow
		// slides up into place.
		HOTween.From (transform, 0.2f, tweenParms);
	}
	
	void InitMoveInScreenEnd()
	{
		hasMoveOutScreen = false;
	}
	
	
	void GoToOurAdsPage()
	{
		// Shared click lock: once the flag is set, later clicks return here for as long as it
		// stays true.
		if(GlobalVariable.mapOfButtonHasClick)return;
		
		GlobalVariable.mapOfButtonHasClick = true;
		
		this.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
		
		MoveOutScreen();

		if (AspectRatios.GetAspectRatio() == AspectRatio.Aspect4by3)
		{
			Debug.Log("=======is ipad ======");
			GameUtility.GoToSceneName("OurAdsPage");
			
		}
		else{
			Debug.Log("=======is iphone ======");
			GameUtility.GoToSceneName("OurAdsPage-Phone");
		}
		
	}
}
