/*
 * Exercises the menu scenes and shared services around the levels. These are the splash, home,
 * parents' gate, banner ads, level select and map, purchase page, settings, music and effects.
 * Each test seeds PlayerPrefs, the screen size, the platform or a GlobalVariable before loading a
 * scene. It then advances frames or seconds and checks the loaded scene, objects, sprite names and
 * log lines. Download tests start a LoopbackServer; without one, the downloads here fail and
 * bundled data is used.
 */
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// By 3 seconds the late splash pieces are shown and the flower has turned past −25 degrees. By
	/// 4.2 the logo and leaves are under 0.2 alpha, and by 4.5 Home is loaded with the music's play
	/// logged.
	/// </summary>
	[Fact]
	public void SplashAnimatesFadesAndLoadsHomeWithMusic()
	{
		Load("Splash");
		Wait(3f);
		Assert.True(Find("Leaf3").activeSelf && Find("Face").activeSelf && Find("Web").activeSelf);
		Assert.True(Find("Flower").transform.localEulerAngles.z < -25f);
		Wait(1.2f);
		Assert.True(Alpha("Logo") < 0.2f && Alpha("Leaf1") < 0.2f);
		Wait(0.3f);
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.True(Logged("[sound] SplashMusic plays"));
	}

	/// <summary>
	/// A muted Play still logs "SplashMusic plays (muted)", so this checks that Play is not called
	/// at all, not merely that it is muted.
	/// </summary>
	[Fact]
	public void SplashStaysSilentWhenSoundIsOff()
	{
		PlayerPrefs.SetInt("SoundOnOff", 0);
		Load("Splash");
		Wait(2f);
		Assert.False(Logged("SplashMusic plays"));
	}

	/// <summary>
	/// Exactly one AppConfigDataItem root after two loads shows the config object survives without
	/// being duplicated. With no saved config, the bundled list at version 1 is used.
	/// </summary>
	[Fact]
	public void OnePersistentConfigItemHoldsTheBundledLevelList()
	{
		Load("Splash");
		Wait(5f);
		Load("Level_Select");
		Assert.Single(Engine.Roots(), o => o.name == "AppConfigDataItem");
		Assert.Contains("levelA_18", Object.FindObjectOfType<LoadAppConfig>().GetInitLevelData());
		Assert.Equal(1, PlayerPrefs.GetInt("levelData_ver", 0));
	}

	/// <summary>
	/// Ver 2 is above the bundled version 1. The list request is built from web_prex, "://",
	/// initLevelData, an app id and "&amp;ver=" plus Ver, as the expected request shows.
	/// </summary>
	const string NewerConfig = "{\"Ver\":\"2\",\"CRC\":\"77\",\"web_prex\":\"http\",\"initLevelData\":\"levels.example/index.php?m=initLevelData&appId=\"}";

	[Fact]
	public void NewerSavedConfigDownloadsTheLevelListAndSavesTheConfig()
	{
		PlayerPrefs.SetString("Local_NewConfigData", NewerConfig);
		using (LoopbackServer server = new LoopbackServer())
		{
			MemoryStream zip = new MemoryStream();
			using (var archive = new System.IO.Compression.ZipArchive(zip, System.IO.Compression.ZipArchiveMode.Create, true))
			using (StreamWriter w = new StreamWriter(archive.CreateEntry("levelsInitData_2.json").Open()))
				w.Write("{\"Ver\":\"2\",\"Lv1\":{\"levelN_1\":{\"url\":\"\"}}}");
			// The server matches by URL ending, so this key answers only the versioned list
			// request; the zip entry's name carries the same version 2.
			server.files["appId=1000000000&ver=2"] = zip.ToArray();
			Load("Home");
			Wait(0.5f);
			Assert.Contains("http://levels.example/index.php?m=initLevelData&appId=1000000000&ver=2", server.requests);
		}
		// Checked after the server is stopped: the downloaded list stays in use, its version 2 is
		// saved, and the config string is kept unchanged.
		LoadAppConfig config = Object.FindObjectOfType<LoadAppConfig>();
		Assert.Contains("levelN_1", config.GetInitLevelData());
		Assert.Equal(2, PlayerPrefs.GetInt("levelData_ver", 0));
		Assert.Equal(NewerConfig, PlayerPrefs.GetString("Local_NewConfigData"));
	}

	[Fact]
	public void FailedLevelListDownloadFallsBackToTheBundledList()
	{
		// With Ver 3 and no server, the failed download is logged and the bundled list and version
		// 1 stay, yet the saved config keeps Ver 3.
		PlayerPrefs.SetString("Local_NewConfigData", NewerConfig.Replace("Ver\":\"2", "Ver\":\"3"));
		Load("Home");
		Wait(0.5f);
		Assert.True(Logged("WWW download had an error"));
		Assert.Contains("levelA_18", Object.FindObjectOfType<LoadAppConfig>().GetInitLevelData());
		Assert.Contains("Ver\":\"3", PlayerPrefs.GetString("Local_NewConfigData"));
		Assert.Equal(1, PlayerPrefs.GetInt("levelData_ver", 0));
	}

	/// <summary>
	/// The banner sits at y −3.2 on Home and at −7.2 after ClickPlay. The second ClickPlay is sent
	/// before the first load runs, and Level_Select must still be the result.
	/// </summary>
	[Fact]
	public void HomeStartsAnalyticsAndOpensLevelSelectOnce()
	{
		Load("Home");
		Wait(2.5f);
		Assert.True(Logged("[analytics] start"));
		Assert.True(Find("ShoppingCart").activeSelf);
		Assert.Equal(-3.2f, Find("OurAdsHomeItem").transform.position.y, 2);
		Send("HomeControl", "ClickPlay");
		Send("HomeControl", "ClickPlay");
		Wait(0.5f);
		Assert.Equal("Level_Select", Application.loadedLevelName);
		Assert.Equal(-7.2f, Find("OurAdsHomeItem").transform.position.y, 2);
	}

	[Fact]
	public void PurchaseFlagHidesTheShoppingCart()
	{
		ObscuredPrefs.SetBool(GlobalVariable_Android.PrefsBool, true);
		Load("Home");
		Engine.Frame();
		Assert.Null(Find("ShoppingCart"));
	}

	[Fact]
	public void RemoveAdsOpensThePurchasePageThatGoesBackHome()
	{
		// Preset to LevelSelect, so the assertion shows that Remove Ads on Home overwrites the way
		// back. One frame loads the purchase page and the next starts it.
		GlobalVariable.paidAds_FromPage = GlobalVariable.PaidAds_FromPage.LevelSelect;
		Load("Home");
		Engine.Frame();
		Send("HomeControl", "RemoveAdsClick");
		Engine.Frame();
		Engine.Frame();
		Assert.Equal("Home", Object.FindObjectOfType<A_PaidAds_Control>().backSceneName);
	}

	/// <summary>
	/// 1024 by 768 gives the tablet zone and 1334 by 750 the phone one. The visit marks the new
	/// message read, so NewMsgFlag is gone back on Home.
	/// </summary>
	[Theory]
	[InlineData(1024, 768, "ParentsZone")]
	[InlineData(1334, 750, "ParentsZone-Phone")]
	public void ParentsGateOpensTheZoneForTheScreen(int width, int height, string zone)
	{
		Screen.width = width;
		Screen.height = height;
		Load("Home");
		Engine.Frame();
		Assert.True(Find("NewMsgFlag").activeSelf);
		Send("ForParentsBtn", "ForParentsClick");
		AnswerGate(true);
		Engine.Frame();
		Assert.Equal(zone, Application.loadedLevelName);
		Send("Feedback", "GoToParentsZone");
		Engine.Frame();
		Assert.Equal(zone, Application.loadedLevelName);
		Load("Home");
		Engine.Frame();
		Assert.Null(Find("NewMsgFlag"));
	}

	/// <summary>
	/// A wrong sum leaves Home loaded and the message unread, and clears the dialog buttons.
	/// </summary>
	[Fact]
	public void WrongGateAnswerOnlyClosesTheDialog()
	{
		Load("Home");
		Engine.Frame();
		Send("HomeControl", "GoToParentZoneClick");
		AnswerGate(false);
		Wait(0.2f);
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.False(GameManager.Instance().GetParentsZoneNewMsgHasRead());
		Assert.Null(NativeDialogs.Instance.buttons);
	}

	[Fact]
	public void FailedBannerDownloadShowsTheBundledPicture()
	{
		Load("Home");
		Wait(0.1f);
		Assert.True(Logged("create photo fail"));
		Assert.Equal("ourAds-ipad-sc.png", Image("OurAdsHomeItem"));
	}

	[Fact]
	public void BannerIsDownloadedSavedAndReadFromTheFileLater()
	{
		byte[] png = File.ReadAllBytes(Path.Combine(Application.dataPath, "Resources/assets/ads.example/ourAds-iphone-tc.png"));
		// Byte 19 is the last byte of the PNG header's big-endian width. A texture width of 9
		// below therefore shows the picture was built from these served bytes.
		png[19] = 9;
		Screen.width = 1334;
		Screen.height = 750;
		GlobalVariable.osLanguage = GlobalVariable.OSLanguage.TraditionalChinese;
		PlayerPrefs.SetInt("OsLanguage", 1);
		using (LoopbackServer server = new LoopbackServer())
		{
			server.files["/ourAds-iphone-tc.png"] = png;
			Load("Home");
			Wait(0.1f);
		}
		Assert.Equal(png, File.ReadAllBytes(GameUtility.GetSaveFilePath() + "/ourAds-iphone-tc.png"));
		Assert.Equal(9, Find("OurAdsHomeItem").GetComponent<tk2dSpriteFromTexture>().texture.width);
		// Destroying the banner and clearing IsHaveOurAdsPageItem lets the next Home build it
		// again; with the server gone, it must come from the saved file.
		Object.Destroy(Find("OurAdsHomeItem"));
		OurAdsData.IsHaveOurAdsPageItem = false;
		Load("Home");
		Engine.Frame();
		Assert.True(Logged("LoadLocalData"));
		Assert.Equal(9, Find("OurAdsHomeItem").GetComponent<tk2dSpriteFromTexture>().texture.width);
	}

	[Fact]
	public void UserLocalBannerUsesTheBundledPictureWithoutDownload()
	{
		string source = Application.dataPath;
		// Resources are copied to the temporary folder so that editing ourAdsData.json leaves the
		// shipped one untouched; userLocal 1 then skips LoadWebData.
		Application.dataPath = Path.Combine(dataFolder, "Assets");
		foreach (string file in Directory.GetFiles(Path.Combine(source, "Resources"), "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(Application.dataPath, Path.GetRelativePath(source, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		string ads = Path.Combine(Application.dataPath, "Resources/assets/ourAdsData.json");
		File.WriteAllText(ads, File.ReadAllText(ads).Replace("\"userLocal\": \"0\"", "\"userLocal\": \"1\""));
		Load("Home");
		Engine.Frame();
		Assert.False(Logged("LoadWebData"));
		Assert.Equal("ourAds-ipad-sc.png", Image("OurAdsHomeItem"));
	}

	/// <summary>
	/// The screen picks the tablet or phone page. The page's music plays only with sound on, is
	/// muted with it off, and has volume 0.4 either way.
	/// </summary>
	[Theory]
	[InlineData(1024, 768, 1, "OurAdsPage")]
	[InlineData(1136, 640, 0, "OurAdsPage-Phone")]
	public void BannerTapOpensItsPageWithMusicOnlyWhenSoundIsOn(int width, int height, int sound, string page)
	{
		Screen.width = width;
		Screen.height = height;
		PlayerPrefs.SetInt("SoundOnOff", sound);
		Load("Home");
		Wait(2.5f);
		Send("OurAdsHomeItem", "GoToOurAdsPage");
		Wait(0.3f);
		Assert.Equal(page, Application.loadedLevelName);
		AudioSource music = Find("OurAdsMusic").GetComponent<AudioSource>();
		Assert.Equal(sound == 1, music.isPlaying);
		Assert.Equal(sound == 0, music.mute);
		Assert.Equal(0.4f, music.volume);
	}

	[Fact]
	public void LevelSelectLocksPaidLevelsWithoutThePurchaseFlag()
	{
		GlobalVariable.levelMap_current_page = 2;
		Load("Level_Select");
		Engine.Frame();
		Assert.Equal(1, GlobalVariable.levelMap_current_page);
		// Without the purchase flag, level 2 gets a lock and opens the purchase page with
		// Level_Select as its way back. Level 1 has no lock and opens the map for Lv1.
		Assert.Equal("LockIcon(Clone)", Find("BtnLevel2").transform.GetChild(0).name);
		Assert.Equal(0, Find("BtnLevel1").transform.childCount);
		Send("BtnLevel2", "OnClick");
		Engine.Frame();
		Assert.Equal("A_PaidAds", Application.loadedLevelName);
		Assert.Equal(GlobalVariable.PaidAds_FromPage.LevelSelect, GlobalVariable.paidAds_FromPage);
		Load("Level_Select");
		Engine.Frame();
		Send("BtnLevel1", "OnClick");
		Engine.Frame();
		Assert.Equal("Level_Map", Application.loadedLevelName);
		Assert.Equal(GlobalVariable.GameLevel.Lv1, GlobalVariable.gameLevel);
	}

	/// <summary>
	/// Without a paid state, buying shows and hides the progress text and ends in 30000, which
	/// shows no dialog. Restoring shows the same message as code −1, and the flag and both buttons
	/// stay.
	/// </summary>
	[Fact]
	public void PurchasePageAnswersUnpaidForBuyAndRestore()
	{
		Load("A_PaidAds");
		Engine.Frame();
		Assert.Equal("¥ 6.00", Find("Price").GetComponent<tk2dTextMesh>().text);
		Send("PaidAds", "PaidButton_Click");
		Assert.True(Logged("[progress] 加载中...") && !NativeDialogs.Instance.progressShown);
		Assert.True(Logged("ShowErrorResult: 30000"));
		Send("PaidAds", "RestoreButton_Click");
		Assert.Contains("没有找到购买记录", LastDialog());
		Assert.False(ObscuredPrefs.GetBool(GlobalVariable_Android.PrefsBool, false));
		Assert.True(Find("PaidBtn").activeSelf && Find("RestoreBtn").activeSelf);
	}

	/// <summary>
	/// Known codes map to fixed messages; any other code, such as 42, is shown between bars.
	/// </summary>
	[Theory]
	[InlineData("-1", "没有找到购买记录")]
	[InlineData("-1006", "重复调用接口, 支付界面已打开")]
	[InlineData("30005", "网络连接异常")]
	[InlineData("30002", "支付结果查询超时")]
	[InlineData("42", "| 42 |")]
	public void PurchaseErrorsShowTheirMessage(string code, string message)
	{
		Load("A_PaidAds");
		Engine.Frame();
		Send("PaidAds", "ShowErrorResult", code);
		Assert.Contains(message, LastDialog());
	}

	[Fact]
	public void CancelledPurchaseShowsNoDialog()
	{
		Load("A_PaidAds");
		Engine.Frame();
		Send("PaidAds", "ShowErrorResult", "30000");
		Assert.False(Logged("[dialog"));
	}

	/// <summary>
	/// SetPaidForTest makes the purchase succeed: the flag is saved and both buttons are removed.
	/// Confirming the dialog then returns to the page that paidAds_FromPage names.
	/// </summary>
	[Theory]
	[InlineData(GlobalVariable.PaidAds_FromPage.PaidIcon, "Home")]
	[InlineData(GlobalVariable.PaidAds_FromPage.LevelSelect, "Level_Select")]
	public void PaidPurchaseUnlocksAndGoesBack(GlobalVariable.PaidAds_FromPage from, string back)
	{
		GalroLix_Huawei.SetPaidForTest();
		GlobalVariable.paidAds_FromPage = from;
		Load("A_PaidAds");
		Engine.Frame();
		Send("PaidAds", "PaidButton_Click");
		Assert.True(ObscuredPrefs.GetBool(GlobalVariable_Android.PrefsBool, false));
		Assert.Null(Find("PaidBtn"));
		Assert.Null(Find("RestoreBtn"));
		NativeDialogs.Instance.Answer("确定", string.Empty);
		Engine.Frame();
		Assert.Equal(back, Application.loadedLevelName);
	}

	/// <summary>
	/// With 18 levels the map has two pages, and page 2 shows btn18 but neither btn1 nor btn19.
	/// Next and Prev stop at the last and first page, and a locked button stays on the map.
	/// </summary>
	[Fact]
	public void LevelMapPagesClampAndLockUnreachedLevels()
	{
		Load("Home");
		Load("Level_Map");
		Wait(0.5f);
		Assert.Equal(2, GlobalVariable.levelMap_page_count);
		Assert.Equal("lowbtn01", Image("btn1"));
		Assert.Equal("lockBtn", Image("btn2"));
		Assert.Equal("16", Find("btn16").transform.GetChild(0).GetComponent<tk2dTextMesh>().text);
		Send("LevelMap", "BtnNext_Click");
		Wait(0.5f);
		Send("LevelMap", "BtnNext_Click");
		Wait(0.5f);
		Assert.Equal(2, GlobalVariable.levelMap_current_page);
		Assert.NotNull(Find("btn18"));
		Assert.Null(Find("btn1"));
		Assert.Null(Find("btn19"));
		Send("LevelMap", "BtPrev_Click");
		Wait(0.5f);
		Send("LevelMap", "BtPrev_Click");
		Wait(0.5f);
		Assert.Equal(1, GlobalVariable.levelMap_current_page);
		Assert.NotNull(Find("btn16"));
		Send("btn2", "OnClick");
		Engine.Frame();
		Assert.Equal("Level_Map", Application.loadedLevelName);
	}

	[Fact]
	public void LevelMapFlashesTheFurthestLevelAndOpensLevelsByUrl()
	{
		for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt("Lv1_" + i, 1);
		Load("Home");
		Load("Level_Map");
		Wait(0.5f);
		Assert.Equal(Find("btn5").transform.position.ToString(), Find("Particle(Clone)").transform.position.ToString());
		Send("btn5", "OnClick");
		Engine.Frame();
		// Level 5, the furthest unlocked one, opens through the shared level_Net1 scene with its
		// name in current_levelName; level 3 loads its own scene with its id.
		Assert.Equal("level_Net1", Application.loadedLevelName);
		Assert.Equal("levelA_5", GlobalVariable.current_levelName);
		Load("Level_Map");
		Wait(0.5f);
		Send("btn3", "OnClick");
		Engine.Frame();
		Assert.Equal("levelA_3", Application.loadedLevelName);
		Assert.Equal(3, GlobalVariable.current_levelId);
	}

	[Fact]
	public void LevelMapGoesBackAndToSettings()
	{
		Load("Level_Map");
		Engine.Frame();
		Send("LevelMap", "ClickSettingScene");
		Engine.Frame();
		Assert.Equal("Setting", Application.loadedLevelName);
		Send("SettingScene", "OnBackMap");
		// One frame loads the map and the next starts it before ClickBack.
		Engine.Frame();
		Engine.Frame();
		Send("LevelMap", "ClickBack");
		Engine.Frame();
		Assert.Equal("Level_Select", Application.loadedLevelName);
	}

	/// <summary>
	/// Each toggle saves through GameManager and redraws every toggle's sprite, with the language
	/// as -sc or -tc in the sprite names. The music toggles also mute and unmute the scene's music.
	/// </summary>
	[Fact]
	public void SettingsTogglesSaveAndRefreshEveryToggle()
	{
		Load("Setting");
		Engine.Frame();
		Assert.Equal("d", Image("BtnSC"));
		Assert.Equal("TCGray-sc", Image("TC"));
		Send("BtnTC", "Click");
		Assert.Equal(GlobalVariable.OSLanguage.TraditionalChinese, GameManager.Instance().GetOsLanguage());
		Assert.Equal("a", Image("BtnSC"));
		Assert.Equal("SCGray-tc", Image("SC"));
		Assert.Equal("TC-tc", Image("TC"));
		Send("BtnMusicOff", "Click");
		Assert.Equal(0, GameManager.Instance().GetSoundOnOff());
		Assert.True(Find("BgMusicObjectForSetting").GetComponent<AudioSource>().mute);
		Assert.Equal("MusicOnGray-tc", Image("MusicOn"));
		Send("BtnMusicOn", "Click");
		Assert.False(Find("BgMusicObjectForSetting").GetComponent<AudioSource>().mute);
		Send("BtnVoiceOff", "Click");
		Assert.Equal(0, GameManager.Instance().GetSpeakerOnOff());
		Assert.Equal("d", Image("BtnVoiceOff"));
		Send("BtnVoiceOn", "Click");
		Assert.Equal(1, GameManager.Instance().GetSpeakerOnOff());
		Send("BtnSC", "Click");
		Assert.Equal("SC-sc", Image("SC"));
		Send("SettingScene", "RateUs");
		Send("SettingScene", "ShowMoreApps");
		Assert.True(Logged("[open url] itms-apps://itunes.apple.com/app/id1000000000"));
		Assert.True(Logged("[open url] itms-apps://itunes.com/apps/galrolix"));
	}

	/// <summary>
	/// Music plays only with sound on and is muted with it off; BgSoundControl.Stop ends play
	/// either way.
	/// </summary>
	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void BackgroundMusicPlaysOnlyWhenSoundIsOn(int sound)
	{
		PlayerPrefs.SetInt("SoundOnOff", sound);
		Load("Level_Select");
		Engine.Frame();
		AudioSource music = Find("BgMusic").GetComponent<AudioSource>();
		Assert.Equal(sound == 1, music.isPlaying);
		Assert.Equal(sound == 0, music.mute);
		Find("BgMusic").GetComponent<BgSoundControl>().Stop();
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void EffectsFadePulseAndPop()
	{
		Load("Level_Select");
		Engine.Frame();
		Assert.True(Alpha("SelectTitleShadow") < 0.1f);
		// Records the tip's alpha over 40 frames: it must peak above 0.9 and later fall below 0.1.
		// Meanwhile the title shadow, near 0 at first, reaches 1.
		float[] tip = Enumerable.Range(0, 40).Select(i => { Engine.Frame(); return Find("SelectTip").GetComponent<tk2dTextMesh>().color.a; }).ToArray();
		int top = System.Array.IndexOf(tip, tip.Max());
		Assert.True(tip[top] > 0.9f && tip.Skip(top).Min() < 0.1f);
		Assert.Equal(1f, Alpha("SelectTitleShadow"), 2);
		Load("Home");
		Engine.Frame();
		Wait(1f);
		Assert.Equal(1.5f, Find("Xiaohu").transform.localScale.x, 1);
		Wait(1f);
		Assert.Equal(1f, Find("Xiaohu").transform.localScale.x, 1);
		// A second tap on a popping balloon adds no sound; the balloon shows ballon_red2 and is
		// gone 0.3 seconds later.
		Send("Ballon1", "BallonClick");
		Send("Ballon1", "BallonClick");
		Assert.Equal("ballon_red2", Image("Ballon1"));
		Assert.Equal(1, Count("[sfx] pop"));
		Wait(0.3f);
		Assert.Null(Find("Ballon1"));
	}

	/// <summary>
	/// iPhone makes the LowPoly object and Android the HighPoly one; exactly one copy must be a
	/// scene root.
	/// </summary>
	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, "LowPoly(Clone)")]
	[InlineData(RuntimePlatform.Android, "HighPoly(Clone)")]
	public void MeshSwapPicksTheObjectForThePlatform(RuntimePlatform platform, string made)
	{
		Screen.width = 1136;
		Screen.height = 640;
		Application.platform = platform;
		Load("ParentsZone-Phone");
		Assert.Single(Engine.Roots(), o => o.name.EndsWith("Poly(Clone)") && o.name == made);
	}

	[Fact]
	public void RenderQueuesAreSetAndParticlesStartAFrameAfterEnable()
	{
		Material material = new Material();
		// The sorter sets each listed material's queue, passes over the null entry, and is gone
		// afterwards. Then the map's particle child is emitting and playing 0.15 seconds after
		// load.
		Engine.Build(() => new GameObject("Sorter").AddComponent<RenderQueueSorter>().queueGroups = new[] { new RenderQueueSorter.QueueGroup { queue = 3100, materials = new[] { material, null } } });
		Assert.Equal(3100, material.renderQueue);
		Assert.Null(Object.FindObjectOfType<RenderQueueSorter>());
		Load("Home");
		Load("Level_Map");
		Wait(0.15f);
		ParticleSystem sparks = Find("Particle(Clone)").transform.GetChild(0).GetComponent<ParticleSystem>();
		Assert.True(sparks.enableEmission && sparks.isPlaying);
	}

	/// <summary>
	/// Reading SceneManager twice gives one instance, configured as Config in both places.
	/// </summary>
	[Fact]
	public void GameEnvironmentLoadsOneSceneManagerWithConfig()
	{
		SMSceneManager manager = GameEnvironment.Instance.SceneManager;
		Assert.Same(manager, GameEnvironment.Instance.SceneManager);
		Assert.Equal("Config", manager.ConfigurationName);
		Assert.Equal("Config", manager.LevelProgress.configurationName);
	}
}
