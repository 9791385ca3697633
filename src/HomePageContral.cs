using UnityEngine;
using Holoville.HOTween;

public class HomePageContral : MonoBehaviour {
	public GameObject title;
	public GameObject person1;
	public GameObject parent;
	public GameObject start1;
	public GameObject shoppingCartBtn;
	
	public Vector3 tit;
	public Vector3 per;	
	public Vector3 par;
	public Vector3 st1;
	
	public string prefsEncryptionKey="change me!";
	public OurAdsData ourAdsData;
	void Start () {
		GlobalVariable.is_IAP=false;		
		#if UNITY_IPHONE && !UNITY_EDITOR
		
		#else
		Umeng.Analytics.StartWithAppKeyAndChannelId(GlobalVariable_Android.UmengAppKey, GlobalVariable_Android.appChannel.ToString ());
		Umeng.Analytics.SetLogEnabled(true);
		#endif
		CheckGameLevelUpdate();
		GlobalVariable.mapOfButtonHasClick=false;

		ourAdsData.OurAdsMoveInScreen();

		tit=title.transform.position;
		per=person1.transform.position;	
		par=parent.transform.position;	
		st1=start1.transform.localScale;

		person1.transform.Translate(7,0,0);
		title.transform.Translate(0,5,0);		
		PersonIn();		
		CheckLevelLock();
		if(LevelUnLock()){
			shoppingCartBtn.SetActive(false);
		}else{
			shoppingCartBtn.SetActive(true);
		}
	}
	
	bool LevelUnLock(){
		return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(GlobalVariable_Android.PrefsBool,false);
	}

	void CheckGameLevelUpdate(){
		LoadAppConfig loadAppConfig=FindObjectOfType<LoadAppConfig>();	
		if(loadAppConfig) {
			loadAppConfig.ReDownData();//检查游戏关卡更新	
		}			
	}
	void CheckLevelLock(){
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.CryptoKey=prefsEncryptionKey;
	}
	
	void PersonIn(){
		TweenParms parms = new TweenParms().Prop("position",per).AutoKill( true ).Ease(EaseType.Linear).Loops(1,LoopType.Yoyo).OnComplete(PersonMove).Delay(0);
		HOTween.To(person1.transform,1,parms);
	}
	
	void PersonMove(){
		TweenParms parms = new TweenParms().Prop("position",new Vector3(person1.transform.position.x,person1.transform.position.y-0.2f,person1.transform.position.z)).AutoKill( true ).Ease(EaseType.Linear).Loops(-1,LoopType.Yoyo).Delay(0);
		HOTween.To(person1.transform,1,parms);	
		
		Invoke("TitlceIn",0.1f);
		
	}
	
	void TitlceIn(){
		TweenParms parms = new TweenParms().Prop("position",tit).AutoKill( true ).Ease(EaseType.EaseOutBack).Loops(1,LoopType.Yoyo).OnComplete(StartPlay).Delay(0);
		HOTween.To(title.transform,0.5f,parms);	
	}
	
	void StartPlay(){
		TweenParms parms = new TweenParms().Prop("localScale",new Vector3(1.1f,1.1f,1.1f)).AutoKill( true ).Ease(EaseType.Linear).Loops(-1,LoopType.Yoyo).Delay(0);
		HOTween.To(start1.transform,1,parms);	
	}
	
	void ClickPlay(){
		if(GlobalVariable.mapOfButtonHasClick)return;
		GlobalVariable.mapOfButtonHasClick=true;

		ourAdsData.OurAdsMoveOutScreen();
		GameUtility.GoToSceneName("Level_Select");
	}

	void RemoveAdsClick(){
		GlobalVariable.paidAds_FromPage=GlobalVariable.PaidAds_FromPage.PaidIcon;
		GameUtility.GoToSceneName_NotAddSuffix("A_PaidAds");
	}

	void GoToParentZoneClick()
	{
		string forParents=GameUtility.LocalizedString("ForParents");
		int answer=0;
		string strQuestion=forParents+GameUtility.LocalizedString("ForParentsQT")+GameUtility.GetParentQuestion(out answer);

		string cancel=GameUtility.LocalizedString("Cancel");
		string submit=GameUtility.LocalizedString("Submit");
		NativeDialogs.Instance.ShowPromptMessageBox("",strQuestion,new[]{cancel, submit},true, ( string prompt, string button ) => 
		                                                                                            {
			if(answer.ToString ()==prompt){
				GlobalVariable.mapOfButtonHasClick=true;

				if(ourAdsData){
					ourAdsData.OurAdsMoveOutScreen();
				}
				
				GameManager.Instance().SaveParentsZoneNewMsgFlag();

				if(AspectRatios.GetAspectRatio()==AspectRatio.Aspect4by3)
				{
					Application.LoadLevel("ParentsZone");
				}else
				{
					Application.LoadLevel("ParentsZone-Phone");
				}
			}

		});

	}

}
