// The host's part: builds each scene's objects with their scripts and inspector fields, as the
// engine loads a scene, and the prefabs that resources and level bundles name. Art is blank.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public static readonly string[] BuiltInLevels = { "levelA_1", "levelA_2", "levelA_3", "levelA_4" };

	public static void Register()
	{
		// Creates the objects Resources can hand out by name: the lock icon sprite and Net_Pics.
		// Net_Pics holds PicLeft at x -2.5 and PicRight at x 2.5, each with a collider and an
		// ErrorControlForNet given its own error-mark prefab.
		Engine.Build(() =>
		{
			Resources.Register(Sprite("LockIcon", "lock"));
			GameObject pics = Obj("Net_Pics");
			foreach (string side in new[] { "PicLeft", "PicRight" })
			{
				GameObject pic = Sprite(side, side, pics, side == "PicLeft" ? -2.5f : 2.5f);
				pic.AddComponent<BoxCollider>();
				pic.AddComponent<ErrorControlForNet>().errorIcon = ErrorMark();
			}
			Resources.Register(pics);
		});
		Engine.AddScene("Splash", Splash);
		Engine.AddScene("Home", Home);
		Engine.AddScene("Level_Select", LevelSelect);
		Engine.AddScene("A_PaidAds", PaidAds);
		Engine.AddScene("Level_Map", LevelMap);
		Engine.AddScene("Setting", Setting);
		Engine.AddScene("ParentsZone", ParentsZone);
		// Phone scene names reuse the same builders, so both variants get identical objects.
		Engine.AddScene("ParentsZone-Phone", ParentsZone);
		Engine.AddScene("OurAdsPage", OurAdsPage);
		Engine.AddScene("OurAdsPage-Phone", OurAdsPage);
		// The last character of the name minus '0' gives its digit, capped at 3 pairs: levelA_1
		// has 1 pair, while levelA_3 and levelA_4 both have 3. Each loop pass captures its own
		// level variable, so every scene keeps its own name.
		foreach (string level in BuiltInLevels) Engine.AddScene(level, () => BuiltInLevel(Math.Min(level[level.Length - 1] - '0', 3)));
		Engine.AddScene("level_Net1", NetLevel);
		Engine.AddScene("LevelButtons", LevelButtons);
		// Both editor scenes share one builder; only the Write mode also lays out the spots.
		Engine.AddScene("Level_Editor", () => Editor(EditorReadOrWrite.NeedReadOrWrite.Write));
		Engine.AddScene("Level_Editor_1", () => Editor(EditorReadOrWrite.NeedReadOrWrite.Read));
		Engine.AddScene("NetDownloadTest", NetDownloadTest);
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		// With no parent the object stays a root.
		if (parent) go.transform.parent = parent.transform;
		// Position is set after parenting, so x and y are relative to the parent.
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static GameObject Sprite(string name, string image, GameObject parent = null, float x = 0f, float y = 0f, float alpha = 1f)
	{
		GameObject go = Obj(name, parent, x, y);
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName(image);
		// A white tint leaves the art's colours; only alpha varies, and spots pass 0 so their
		// circle starts invisible.
		sprite.color = new Color(1f, 1f, 1f, alpha);
		return go;
	}

	static tk2dTextMesh Text(string name, string text, GameObject parent = null, float x = 0f, float y = 0f)
	{
		tk2dTextMesh mesh = Obj(name, parent, x, y).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	static AudioSource Music(string name)
	{
		AudioSource source = Obj(name).AddComponent<AudioSource>();
		// Each source gets its own blank clip named after the object.
		source.clip = new AudioClip { name = name };
		return source;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static GameObject Particle()
	{
		GameObject particle = Obj("Particle");
		particle.AddComponent<CFX_ShurikenThreadFix>();
		Obj("Sparks", particle).AddComponent<ParticleSystem>();
		// Each call builds a new particle object with a Sparks child and returns the prefab made
		// from it.
		return Engine.Prefab(particle);
	}

	static GameObject ErrorMark() { return Engine.Prefab(Sprite("ErrorMark", "error")); }

	static GameObject Camera()
	{
		GameObject camera = Obj("Main Camera");
		camera.AddComponent<Camera>();
		return camera;
	}

	static void AppConfig()
	{
		GameObject item = Obj("AppConfigItem");
		item.AddComponent<LoadAppConfig>();
		// The item object becomes the prefab handed to AppConfigDataControl.
		Obj("AppConfig").AddComponent<AppConfigDataControl>().appConfigItemPrefab = Engine.Prefab(item);
	}

	static void Splash()
	{
		SplashScreenControl splash = Obj("Splash").AddComponent<SplashScreenControl>();
		splash.mainLogo = Sprite("Logo", "logo", null, 0f, 1f);
		splash.flower = Sprite("Flower", "flower", null, -1f, 1f);
		splash.face = Sprite("Face", "face", null, -1f, 1f);
		splash.oLetter = Sprite("OLetter", "o", null, 1f, 1f);
		splash.web = Sprite("Web", "web", null, 0f, -1f);
		splash.leaf1 = Sprite("Leaf1", "leaf", null, -2f, 0f);
		splash.leaf2 = Sprite("Leaf2", "leaf", null, 0f, 0f);
		splash.leaf3 = Sprite("Leaf3", "leaf", null, 2f, 0f);
		GameObject music = Music("SplashMusic").gameObject;
		splash.musicControl = music.AddComponent<SplashScreenMusicControl>();
		Obj("RenderQueue").AddComponent<RenderQueueSorter>().queueGroups = new[] { new RenderQueueSorter.QueueGroup { queue = 3100, materials = new[] { new Material { name = "Particles" } } } };
		// Splash and Home both build these app-config objects.
		AppConfig();
	}

	static void Home()
	{
		AppConfig();
		GameObject adsRef = Obj("OurAdsRef", null, 0f, -3.2f);
		GameObject banner = Obj("OurAdsItem");
		banner.AddComponent<tk2dSprite>();
		banner.AddComponent<tk2dSpriteFromTexture>();
		banner.AddComponent<OurAdsPageItem>();
		OurAdsData ads = Obj("OurAds").AddComponent<OurAdsData>();
		ads.ourAdsPageItemPrefab = Engine.Prefab(banner);
		// The ads anchor is a root at y -3.2.
		ads.targetPositon = adsRef.transform;
		HomePageContral home = Obj("HomeControl").AddComponent<HomePageContral>();
		home.title = Sprite("Title", "title", null, 0f, 2.5f);
		home.person1 = Sprite("Person", "person", null, -3f, 0f);
		home.parent = Sprite("Parent", "parent", null, 3f, 0f);
		home.start1 = Sprite("Start", "play", null, 0f, -1f);
		home.shoppingCartBtn = Sprite("ShoppingCart", "cart", null, 4f, 3f);
		home.ourAdsData = ads;
		ForParentsBtnControl forParents = Sprite("ForParentsBtn", "forParents", null, -4f, 3f).AddComponent<ForParentsBtnControl>();
		// The new-message flag is a child of the button, 0.3 right of it and 0.3 up.
		forParents.readFlagObj = Sprite("NewMsgFlag", "new", forParents.gameObject, 0.3f, 0.3f);
		forParents.ourAdsData = ads;
		Music("BgMusic").gameObject.AddComponent<BgSoundControl>();
		BallonControl ballon = Sprite("Ballon1", "ballon_red1", null, 3f, 2f).AddComponent<BallonControl>();
		ballon.ballonType = "ballon_red1";
		ballon.ballonPopSound = Clip("pop");
		GameObject xiaohu = Sprite("Xiaohu", "xiaohu", null, -3f, -2f);
		// com points at the control's own object.
		xiaohu.AddComponent<XiaohuControl>().com = xiaohu;
	}

	static void LevelSelect()
	{
		Obj("LevelSelect").AddComponent<LevelSelectControl>();
		GlobalVariable.GameLevel[] levels = { GlobalVariable.GameLevel.Lv1, GlobalVariable.GameLevel.Lv2, GlobalVariable.GameLevel.Lv3 };
		// Button i+1 sits at x -3 + 3i (-3, 0, 3) and selects Lv1, Lv2 or Lv3 by the same index.
		for (int i = 0; i < 3; i++) Sprite("BtnLevel" + (i + 1), "level" + (i + 1), null, -3f + 3f * i, 0f).AddComponent<Btn_LevelSelect>().gameLevel = levels[i];
		GameObject title = Sprite("SelectTitle", "selectTitle", null, 0f, 2.5f);
		// The shadow is a child of the title at its position, so it moves with it.
		Sprite("SelectTitleShadow", "selectTitleShadow", title);
		title.AddComponent<FadeChangeControl>().BeginChangeFaceIn = true;
		Text("SelectTip", "tap a difficulty", null, 0f, -2.5f).gameObject.AddComponent<FadeChangeTextControl>().CanFadeInOut = true;
		Music("BgMusic").gameObject.AddComponent<BgSoundControl>();
	}

	static void PaidAds()
	{
		A_PaidAds_Control paid = Obj("PaidAds").AddComponent<A_PaidAds_Control>();
		paid.priceText = Text("Price", string.Empty, null, 0f, 1f);
		paid.paidBtn = Sprite("PaidBtn", "buy", null, -1.5f, -1f);
		paid.restoreBtn = Sprite("RestoreBtn", "restore", null, 1.5f, -1f);
	}

	static void LevelMap()
	{
		// The button is built as a scene object with its number text, collider, particle and
		// sound, then turned into the map's button prefab.
		GameObject button = Sprite("LevelBtn", "lowbtn01");
		Text("Number", "1", button);
		button.AddComponent<BoxCollider>();
		Btn_LevelMap btn = button.AddComponent<Btn_LevelMap>();
		btn.particle = Particle();
		btn.sound = Clip("tip");
		LevelMapControl map = Obj("LevelMap").AddComponent<LevelMapControl>();
		// Sixteen positions in a 4 by 4 grid: column i % 4 gives x -4.5, -1.5, 1.5 or 4.5, and row
		// i / 4 gives y 2.5, 0.9, -0.7 or -2.3. So i = 5 makes Pos6 at (-1.5, 0.9).
		map.buttonsPos = Enumerable.Range(0, 16).Select(i => Obj("Pos" + (i + 1), null, -4.5f + 3f * (i % 4), 2.5f - 1.6f * (i / 4))).ToArray();
		map.btnPrefab = Engine.Prefab(button);
		map.particle = Particle();
		map.sound = Clip("tip");
		ShowView view = Obj("ShowView").AddComponent<ShowView>();
		// The view shares the map's particle prefab and gets an empty object list.
		view.particle = map.particle;
		view.go = new GameObject[0];
		Music("BgMusic").gameObject.AddComponent<BgSoundControl>();
	}

	static void Setting()
	{
		Obj("SettingScene").AddComponent<SettingScene>();
		GameObject camera = Obj("tk2dCamera");
		camera.AddComponent<Camera>();
		string[] texts = { "SC", "TC", "MusicOn", "MusicOff", "VoiceOn", "VoiceOff" };
		for (int i = 0; i < texts.Length; i++)
		{
			// Six buttons sit under the camera object in two columns, at x -2 and 2, with rows at
			// y 2, 0.5 and -1. tagId runs 1 to 6 in the order of texts, so SC is 1 and VoiceOff is
			// 6.
			GameObject button = Sprite("Btn" + texts[i], "a", camera, -2f + 4f * (i % 2), 2f - 1.5f * (i / 2));
			ButtonSettingsControl control = button.AddComponent<ButtonSettingsControl>();
			control.tagId = i + 1;
			// Each button's label is a child sprite named and drawn after its text.
			control.textObj = Sprite(texts[i], texts[i], button);
		}
		Music("BgMusicObjectForSetting").gameObject.AddComponent<SettingBgMusicControl>();
	}

	static void ParentsZone()
	{
		Obj("Feedback").AddComponent<Feedback_SceneControl>();
		MeshSwapExample swap = Obj("MeshSwap").AddComponent<MeshSwapExample>();
		swap.highPolyObject = Engine.Prefab(Sprite("HighPoly", "highPoly"));
		swap.lowPolyObject = Engine.Prefab(Sprite("LowPoly", "lowPoly"));
	}

	static void OurAdsPage()
	{
		Music("OurAdsMusic").gameObject.AddComponent<OurAdsMusicControl>();
	}

	/// <summary>The award: the cat drops in, the stars show, then the next-load object.</summary>
	static GameObject Award()
	{
		// The award gets a cat child with an animator, a stars child at y 1.5, a separate
		// MiddleCenter root and a NextLoad prefab of two sprites. It is then left inactive, so it
		// starts hidden.
		GameObject award = Obj("Award");
		AwardObjectsControl control = award.AddComponent<AwardObjectsControl>();
		control.cat = Sprite("Cat", "cat", award);
		control.anim = control.cat.AddComponent<tk2dSpriteAnimator>();
		control.starObjects = Sprite("AwardStars", "stars", award, 0f, 1.5f);
		control.effectSound = Clip("award");
		control.roleType = AwardObjectsControl.RoleType.Cat;
		control.middleCenter = Obj("MiddleCenter").transform;
		GameObject next = Obj("NextLoad");
		Sprite("NextBg", "nextBg", next);
		Sprite("NextTip", "nextTip", next);
		control.nextLoadScencePrefab = Engine.Prefab(next);
		award.SetActive(false);
		return award;
	}

	static GameObject Spot<T>(string name, GameObject parent, float x, float y, GameObject particle) where T : MonoBehaviour, new()
	{
		GameObject spot = Sprite(name, "quan", parent, x, y, 0f);
		// The click area is 0.8 by 0.8 whatever the image; the editor layout resizes it per spot.
		spot.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.2f);
		GameObject star = Sprite("star", "star", spot);
		T button = spot.AddComponent<T>();
		// T is tested at run time. Both button types get the star child, the particle prefab and a
		// fresh click clip; any other type gets none of them.
		if (button is BicButton b) { b.starObj = star; b.particlePrefb = particle; b.clickSound = Clip("right"); }
		if (button is BicButtonForNet n) { n.starObj = star; n.particlePrefb = particle; n.clickSound = Clip("right"); }
		return spot;
	}

	static void BuiltInLevel(int pairs)
	{
		Camera();
		GameObject particle = Particle();
		GameControl control = Obj("GameControl").AddComponent<GameControl>();
		GameObject left = Sprite("PicLeft", "picLeft", null, -2.5f, 0f);
		GameObject right = Sprite("PicRight", "picRight", null, 2.5f, 0f);
		foreach (GameObject pic in new[] { left, right }) pic.AddComponent<ErrorControl>().errorIcon = ErrorMark();
		// Pair i puts one spot on each picture at the same local position, x = -1 + 0.6i and y =
		// 0.5i - 1, so pair 2 sits at (0.2, 0) on both. Both spots share group i, but only the
		// right one goes into quan.
		control.quan = Enumerable.Range(1, pairs).Select(i =>
		{
			Spot<BicButton>("quan" + i + "L", left, -1f + i * 0.6f, 0.5f * i - 1f, particle).GetComponent<BicButton>().group = i;
			BicButton button = Spot<BicButton>("quan" + i + "R", right, -1f + i * 0.6f, 0.5f * i - 1f, particle).GetComponent<BicButton>();
			button.group = i;
			return button.gameObject;
		}).ToArray();
		// needCount equals the number of pairs built above.
		control.needCount = pairs;
		// Tally marks sit at y 3.3 with x = -1 + 0.7i, so 3 pairs give -0.3, 0.4 and 1.1.
		control.starsPos = Enumerable.Range(1, pairs).Select(i => Sprite("Tally" + i, "tally", null, -1f + 0.7f * i, 3.3f).transform).ToArray();
		control.awardObject = Award();
		Obj("HelpIcon", null, 4.5f, 3.3f).AddComponent<HelpIcon_Control>();
	}

	static void NetLevel()
	{
		GameObject camera = Camera();
		GameObject center = Obj("Center");
		SceneLoadNetDataControl load = Obj("SceneLoad").AddComponent<SceneLoadNetDataControl>();
		load.netLoadingObjects = Obj("NetLoading");
		load.loadingBlock = Obj("LoadingBar", load.netLoadingObjects).AddComponent<tk2dClippedSprite>();
		load.loadingProgressText = Text("Percent", "0%", load.netLoadingObjects, 0f, -0.5f);
		load.centerTS = center.transform;
		load.camera = camera.GetComponent<Camera>();
		load.downloadDataUrl = string.Empty;
		CreateSceneDataControl create = Obj("CreateSceneData").AddComponent<CreateSceneDataControl>();
		create.quan_Prefab = SpotPrefab(Particle());
		create.middleCenter = center;
		LevelNet1_GameControl control = Obj("GameControl").AddComponent<LevelNet1_GameControl>();
		control.bgObject = Obj("Bg");
		control.bgObject.AddComponent<tk2dTiledSprite>();
		// Five tally sprites run from x -1.3 to 1.5 in steps of 0.7, and the list of right-hand
		// spots starts empty.
		control.starInitObjects = Enumerable.Range(1, 5).Select(i => Sprite("Tally" + i, "tally", null, -2f + 0.7f * i, 3.3f)).ToArray();
		control.awardObject = Award();
		control.quanRight = new GameObject[0];
		Obj("HelpIcon", null, 4.5f, 3.3f).AddComponent<HelpIcon_Control>();
	}

	/// <summary>A pair of spots: the first child is the left spot, the second the right one.</summary>
	static GameObject SpotPrefab(GameObject particle)
	{
		GameObject quan = Obj("quan");
		// Both spots sit at the pair's origin.
		Spot<BicButtonForNet>("L", quan, 0f, 0f, particle);
		Spot<BicButtonForNet>("R", quan, 0f, 0f, particle);
		return Engine.Prefab(quan);
	}

	static void LevelButtons()
	{
		// Buttons 1 to 4 sit at x -4.5, -1.5, 1.5 and 4.5, each with levelIdx equal to its number.
		for (int i = 1; i <= 4; i++)
		{
			GameObject button = Sprite("LevelBtn" + i, "levelBtn", null, -4.5f + 3f * (i - 1), 0f);
			button.AddComponent<BoxCollider>();
			button.AddComponent<LevelBtnControl>().levelIdx = i;
		}
	}

	/// <summary>The layout of level levelA_5, as the shipped level data holds it.</summary>
	static void Editor(EditorReadOrWrite.NeedReadOrWrite mode)
	{
		Camera();
		GameObject center = Obj("Center");
		GameObject particle = Particle();
		EditorReadOrWrite editor = Obj("Editor").AddComponent<EditorReadOrWrite>();
		editor.needReadOrWrite = mode;
		editor.levelName = "levelA_5";
		editor.editorReadData = Obj("EditorReadData");
		editor.editorReadData.AddComponent<EditorReadDataSaveFile>();
		// The read-data object is created inactive, as is the scene-data object below.
		editor.editorReadData.SetActive(false);
		editor.createSceneDataControl = Obj("CreateSceneData");
		CreateSceneDataControl create = editor.createSceneDataControl.AddComponent<CreateSceneDataControl>();
		create.quan_Prefab = SpotPrefab(particle);
		create.middleCenter = center;
		editor.createSceneDataControl.SetActive(false);
		// Read mode stops here, with no spots built and needFindCount left unset.
		if (mode == EditorReadOrWrite.NeedReadOrWrite.Read) return;
		// Each row holds a pair's x and y under Center and the side of its square click area; row
		// 2 puts quan2 at (-1.5, -1) with size 0.75.
		float[,] layout = { { -2.5f, 1f, 0.5f }, { -1.5f, -1f, 0.75f }, { -3f, -0.5f, 1f } };
		editor.needFindCount = layout.GetLength(0);
		for (int i = 0; i < layout.GetLength(0); i++)
		{
			GameObject quan = Obj("quan" + (i + 1), center, layout[i, 0], layout[i, 1]);
			Spot<BicButtonForNet>("quan" + (i + 1) + "L", quan, 0f, 0f, particle).GetComponent<BoxCollider>().size = new Vector3(layout[i, 2], layout[i, 2], 0.2f);
			// The right spot sits 5 units right of the left one within the same pair.
			Spot<BicButtonForNet>("quan" + (i + 1) + "R", quan, 5f, 0f, particle).GetComponent<BoxCollider>().size = new Vector3(layout[i, 2], layout[i, 2], 0.2f);
		}
	}

	static void NetDownloadTest()
	{
		TestNetDownding test = Obj("NetDownloadTest").AddComponent<TestNetDownding>();
		test.netLoadingObjects = Obj("NetLoading");
		// The same loading bar and percentage text as the net level, without its camera or center.
		test.loadingBlock = Obj("LoadingBar", test.netLoadingObjects).AddComponent<tk2dClippedSprite>();
		test.loadingProgressText = Text("Percent", "0%", test.netLoadingObjects, 0f, -0.5f);
	}
}
