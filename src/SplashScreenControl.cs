/*
 * Plays the splash animation as a chain of HOTween tweens and timed Invoke calls, then loads the
 * Home scene. Awake loads the language, sound and speaker settings and records the logo's placed
 * position; Start hides the parts and moves the logo up so it can tween back. Each step's
 * OnComplete or Invoke starts the next: the logo drops in, the flower grows and spins endlessly
 * while music starts, the face and web appear with the letter pulse, then three leaves appear in
 * turn. After a logo pulse, all sprites fade over one second before the scene change.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class SplashScreenControl : MonoBehaviour {
	private Vector3 mainLogoOriginPos = new Vector3(0,0,0);

	public GameObject mainLogo;
	public GameObject flower;
	public GameObject face;
	public GameObject leaf1;
	public GameObject leaf2;
	public GameObject leaf3;
	
	public GameObject oLetter;
	public GameObject web;
	public SplashScreenMusicControl musicControl;

	
	void Awake(){
		GlobalVariable.CheckUserOSLanguage();
		GlobalVariable.GetUserSavedLanguage();
		
		GlobalVariable.canSound = GameManager.Instance().GetSoundOnOff();
		GlobalVariable.canSpeaker = GameManager.Instance().GetSpeakerOnOff();
		
		// This is saved in Awake, before Start moves the logo, so MainLogoMoveIn tweens back to
		// the position set in the scene.
		mainLogoOriginPos = mainLogo.transform.position;
	}
	
	// Use this for initialization
	void Start () {
		flower.transform.localScale = new Vector3(0,0,0);
		// Starts the logo 10 units above its parent's origin.
		mainLogo.transform.localPosition = new Vector3(0,10,0);
		
		face.SetActive(false);
		leaf1.SetActive(false);
		leaf2.SetActive(false);
		leaf3.SetActive(false);
		web.SetActive(false);
		MainLogoMoveIn();
	}
	
	void MainLogoMoveIn(){	
		// Set up tween parameters
		TweenParms parms = new TweenParms();
		parms.Prop("position",mainLogoOriginPos);
		parms.AutoKill(true);
		parms.Ease(EaseType.EaseInOutBack);
		parms.Loops(1,LoopType.Yoyo);
		parms.OnComplete(new TweenDelegate.TweenCallback(MainLogoMoveInEnd));
		parms.Delay(0.0f);
		
		// Create and start tween
		HOTween.To(mainLogo.transform, 1.0f, parms);

	}

	void MainLogoMoveInEnd(){
		TweenParms parms = new TweenParms();
		parms.Prop("localScale",new Vector3(1.0f,1.0f,1.0f));
		parms.AutoKill(true);
		parms.Ease(EaseType.Linear);
		parms.Loops(1, LoopType.Yoyo);
		parms.OnComplete(new TweenDelegate.TweenCallback(FlowerRoration));
		parms.Delay(0.0f);
		
		// Create and start tween
		HOTween.To(flower.transform, 0.3f, parms);


		// Both delays count from the start of the 0.3 s flower tween: music starts at 0.2 s and
		// the face at 0.6 s.
		Invoke("FaceVisiable", 0.6f);
		Invoke("PlaySound", 0.2f);
	}
	
	void PlaySound(){
		musicControl.InitSoundSetting();
	}
	
	void FlowerRoration(){
		TweenParms parms = new TweenParms();
		// The true flag makes the angle relative, so each 0.2 s incremental loop adds another -25
		// degrees on z, about 125 degrees per second without end.
		parms.Prop("localEulerAngles",new Vector3(0f,0f,-25f),true);
		parms.AutoKill(true);
		parms.Ease(EaseType.Linear);
		parms.Loops(-1, LoopType.Incremental);
		
		parms.Delay(0.0f);

		HOTween.To(flower.transform, 0.2f, parms);
	}
	
	void FaceVisiable(){
		face.SetActive(true);
		
		TweenParms parms = new TweenParms();
		parms.Prop("localScale",new Vector3(1.1f,1.1f,1.1f));
		parms.AutoKill(true);
		parms.Ease(EaseType.Linear);
		parms.Loops(1, LoopType.Restart);
		parms.OnComplete(new TweenDelegate.TweenCallback(OLetterScaleEnd));
		parms.Delay(0.0f);

		// The letter grows to 1.1 over 0.3 s, then OLetterScaleEnd snaps it back to 1.
		HOTween.To(oLetter.transform, 0.3f, parms);

		web.SetActive(true);
	}

	void OLetterScaleEnd(){
		oLetter.transform.localScale = new Vector3(1f,1f,1f);

		// Timed from the end of the letter pulse, the leaves appear at 0.3, 0.6 and 0.9 s and the
		// logo pulse starts at 1.1 s.
		Invoke("Leaf1Visiable", 0.3f);
		Invoke("Leaf2Visiable", 0.6f);
		Invoke("Leaf3Visiable", 0.9f);
		
		Invoke("LogoScaleOut", 1.1f);
	}
	
	void Leaf1Visiable(){
		leaf1.SetActive(true);
	}
	void Leaf2Visiable(){
		leaf2.SetActive(true);
	}
	void Leaf3Visiable(){
		leaf3.SetActive(true);
	}
	
	void LogoScaleOut(){
		TweenParms parms = new TweenParms();
		parms.Prop("localScale",new Vector3(1.1f,1.1f,1.1f));
		parms.AutoKill(true);
		parms.Ease(EaseType.Linear);
		parms.Loops(1, LoopType.Restart);
		parms.OnComplete(new TweenDelegate.TweenCallback(AllObjectsFadeOut));
		parms.Delay(0.0f);
		
		HOTween.To(mainLogo.transform, 0.4f, parms);
		
	}
	
	void AllObjectsFadeOut(){
		float duration = 1.0f;
		
		ObjectFadeOut(mainLogo,duration);
		ObjectFadeOut(flower,duration);
		ObjectFadeOut(oLetter,duration);
		ObjectFadeOut(face,duration);
		ObjectFadeOut(leaf1,duration);
		ObjectFadeOut(leaf2,duration);
		ObjectFadeOut(leaf3,duration);
		ObjectFadeOut(web,duration);

		// The scene change uses the same duration as the fades, so it fires as they end.
		Invoke("GoToHomeScene", duration);
	}
	
	void ObjectFadeOut(GameObject obj,float duration){
		tk2dSprite s = obj.GetComponent<tk2dSprite>();
		if(s){
			TweenParms parms = new TweenParms();
			// Keeps the sprite's RGB and tweens only alpha to 0; objects without a tk2dSprite are
			// logged and not faded.
			parms.Prop("color",new Color(s.color.r,s.color.g,s.color.b,0));
			parms.Ease(EaseType.Linear);
			parms.Loops(1, LoopType.Yoyo);
			parms.Delay(0.0f);
			HOTween.To(s,duration, parms);
		}else{
			Debug.Log("not component tk2dSprite, please check game object!");
		}
	}
	
	void GoToHomeScene(){
		
		if (AspectRatios.GetAspectRatio() == AspectRatio.Aspect4by3) // iPad mini
		{
			Debug.Log("=======is ipad ======");
		} else
		{
			Debug.Log("=======is iphone ======");
		}
		
		GameUtility.GoToSceneName("Home");
	}
	
}
