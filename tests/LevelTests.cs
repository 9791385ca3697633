using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>
	/// A level count of 18 leaves a next level after each test level. TheLastLevelUnlocksNothing
	/// lowers it afterwards to make level 1 the last. The extra frame lets the scene's scripts
	/// start before the first tap.
	/// </summary>
	static void StartLevel(string level, int id)
	{
		GlobalVariable.current_levelId = id;
		GlobalVariable.Lv1_Count = 18;
		Load(level);
		Engine.Frame();
	}

	/// <summary>
	/// The partner lights at once, and quan1R's first child reaches Tally1 within half a second.
	/// After the second pair, Lv1_3 is still locked at 1.2 seconds; by 1.4 it is set to 1 and the
	/// Award is shown.
	/// </summary>
	[Fact]
	public void FindingEveryPairEndsTheLevelAndUnlocksTheNext()
	{
		StartLevel("levelA_2", 2);
		Send("quan1R", "OnDown");
		Assert.Equal(1f, Alpha("quan1L"));
		Assert.True(Find("quan1L").GetComponent<BicButton>().isClick);
		Wait(0.5f);
		Assert.Equal(Find("Tally1").transform.position.ToString(), Find("quan1R").transform.GetChild(0).position.ToString());
		Send("quan2L", "OnDown");
		Wait(1.2f);
		Assert.Equal(0, GameManager.Instance().GetLevelBeign("Lv1_3"));
		Wait(0.2f);
		Assert.True(Find("Award").activeSelf);
		Assert.Equal(1, GameManager.Instance().GetLevelBeign("Lv1_3"));
		Assert.True(Logged("[sfx] gameStart"));
	}

	/// <summary>
	/// A repeated tap on the same spot adds nothing, so levelA_2 counts one pair and is not over.
	/// </summary>
	[Fact]
	public void APairIsCountedOnce()
	{
		StartLevel("levelA_2", 2);
		Send("quan1L", "OnDown");
		Send("quan1L", "OnDown");
		Send("quan1R", "OnDown");
		Assert.Equal(1, Object.FindObjectOfType<GameControl>().count);
		Assert.False(Object.FindObjectOfType<GameControl>().isGameEnd);
	}

	/// <summary>
	/// With the count lowered to 1, finding level 1's only pair shows the Award but leaves Lv1_2 at
	/// 0.
	/// </summary>
	[Fact]
	public void TheLastLevelUnlocksNothing()
	{
		StartLevel("levelA_1", 1);
		GlobalVariable.Lv1_Count = 1;
		Send("quan1L", "OnDown");
		Wait(1.5f);
		Assert.True(Find("Award").activeSelf);
		Assert.Equal(0, GameManager.Instance().GetLevelBeign("Lv1_2"));
	}

	/// <summary>
	/// The expected (1, 0, 0) fits a 1024 by 768 screen and a camera at the origin: a pixel is 2 ×
	/// 3.84 / 768 = 0.01 units, so x = (612 − 512) × 0.01 = 1. Once the only pair is found, taps
	/// give no further wrong sound or mark.
	/// </summary>
	[Fact]
	public void AWrongTapShowsTheMarkAtTheTapUntilTheEnd()
	{
		StartLevel("levelA_1", 1);
		Input.mousePosition = new Vector3(612f, 384f, 0f);
		Send("PicRight", "OnDown");
		Assert.True(Logged("[sfx] wrong"));
		Assert.Equal(new Vector3(1f, 0f, 0f).ToString(), Find("ErrorMark(Clone)").transform.position.ToString());
		Wait(0.5f);
		Assert.Null(Find("ErrorMark(Clone)"));
		Send("quan1R", "OnDown");
		Send("PicLeft", "OnDown");
		Assert.Equal(1, Count("[sfx] wrong"));
		Assert.Null(Find("ErrorMark(Clone)"));
	}

	/// <summary>
	/// The particle from the found pair is destroyed so Find sees only hints. Help puts one at
	/// quan2R, the first unfound spot. Idling puts one there after 10 seconds but not by 9, and
	/// there are two star sounds in all.
	/// </summary>
	[Fact]
	public void HelpAndTenIdleSecondsPointAtTheFirstUnfoundSpot()
	{
		StartLevel("levelA_3", 3);
		Send("quan1L", "OnDown");
		Wait(0.6f);
		Object.Destroy(Find("Particle(Clone)"));
		Send("HelpIcon", "OnClick");
		Assert.Equal(Find("quan2R").transform.position.ToString(), Find("Particle(Clone)").transform.position.ToString());
		Object.Destroy(Find("Particle(Clone)"));
		Wait(9f);
		Assert.Null(Find("Particle(Clone)"));
		Wait(1.1f);
		Assert.Equal(Find("quan2R").transform.position.ToString(), Find("Particle(Clone)").transform.position.ToString());
		Assert.Equal(2, Count("[sfx] star"));
	}

	/// <summary>
	/// Escape quits only once the platform is Android; going back to the map logs [sfx] stop before
	/// Level_Map loads.
	/// </summary>
	[Fact]
	public void BackToTheMapStopsTheSoundAndEscapeQuitsOnAndroid()
	{
		StartLevel("levelA_1", 1);
		Input.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.False(Application.quit);
		Application.platform = RuntimePlatform.Android;
		Input.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.True(Application.quit);
		Send("GameControl", "ClickBackToMap");
		Engine.Frame();
		Assert.True(Logged("[sfx] stop"));
		Assert.Equal("Level_Map", Application.loadedLevelName);
	}

	/// <summary>
	/// The Cat plays on the frame after the award is enabled, and drops from y 10 to 0 by 1.25
	/// seconds, when the stars appear. It is gone 2 seconds later, when NextTip shows, and the map
	/// follows 3 seconds after that.
	/// </summary>
	[Fact]
	public void TheAwardShowsStarsThenTheNextLoadThenTheMap()
	{
		StartLevel("levelA_1", 1);
		AwardObjectsControl award = Find("GameControl").GetComponent<GameControl>().awardObject.GetComponent<AwardObjectsControl>();
		award.gameObject.SetActive(true);
		Assert.False(award.starObjects.activeSelf);
		Engine.Frame();
		Assert.Equal("Cat", award.anim.playing);
		Assert.Equal(10f, Find("Cat").transform.position.y);
		Wait(1.25f);
		Assert.Equal(0f, Find("Cat").transform.position.y);
		Assert.True(Find("AwardStars").activeSelf);
		Wait(2f);
		Assert.Null(Find("Cat"));
		Assert.NotNull(Find("NextTip"));
		Wait(3f);
		Assert.Equal("Level_Map", Application.loadedLevelName);
	}

	/// <summary>
	/// GoToLevel turns the button's number 3 into levelA_3 and current_levelId 3; SetNoClick only
	/// disables the collider.
	/// </summary>
	[Fact]
	public void LevelButtonOpensItsLevelByNumber()
	{
		Load("LevelButtons");
		Engine.Frame();
		Send("LevelBtn4", "SetNoClick");
		Assert.False(Find("LevelBtn4").GetComponent<BoxCollider>().enabled);
		Send("LevelBtn3", "GoToLevel");
		Engine.Frame();
		Assert.Equal("levelA_3", Application.loadedLevelName);
		Assert.Equal(3, GlobalVariable.current_levelId);
	}

	[Fact]
	public void EditorWritesTheLayoutAndReadsItBackAsTheSameSpots()
	{
		// Taken before dataPath moves to the temporary folder, so this still names the shipped
		// layout that the written one must equal.
		string shipped = Path.Combine(Application.dataPath, "GameApp/CreateNetDataConfigs/levelA_5.json");
		Application.dataPath = dataFolder;
		Directory.CreateDirectory(Path.Combine(dataFolder, "GameApp/CreateNetDataConfigs"));
		Load("Level_Editor");
		Wait(0.6f);
		string[] names = { "quan1L", "quan1R", "quan2L", "quan2R", "quan3L", "quan3R" };
		// Each spot is its position plus collider size, so the read-back in Level_Editor_1 must
		// restore both.
		var spots = names.Select(n => Find(n).transform.position.ToString() + Find(n).GetComponent<BoxCollider>().size).ToArray();
		Send("quan1L", "OnDown");
		Assert.False(Logged("[sfx] right"));
		string written = File.ReadAllText(Path.Combine(dataFolder, "GameApp/CreateNetDataConfigs/levelA_5.json"));
		Assert.Equal(File.ReadAllText(shipped), written);
		Load("Level_Editor_1");
		Wait(0.6f);
		Assert.Equal(spots, names.Select(n => Find(n).transform.position.ToString() + Find(n).GetComponent<BoxCollider>().size).ToArray());
		Assert.Equal(1f, Alpha("quan3R"));
	}

	[Fact]
	public void EditorWritesValidJsonWithoutTheLastSpotAndForPartsWithoutChildrenOrCollider()
	{
		Application.dataPath = dataFolder;
		Directory.CreateDirectory(Path.Combine(dataFolder, "GameApp/CreateNetDataConfigs"));
		Load("Level_Editor");
		// Set before the scripts start on the next frame, together with an extra quan4 and a
		// colliderless Mark under quan1. The JSON must still parse, Mark gets no Box_ key, and
		// quan4 gets only Pos.
		Object.FindObjectOfType<EditorReadOrWrite>().needFindCount = 5;
		new GameObject("quan4");
		new GameObject("Mark").transform.parent = Find("quan1").transform;
		Wait(0.6f);
		using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(Path.Combine(dataFolder, "GameApp/CreateNetDataConfigs/levelA_5.json"))))
		{
			Assert.Equal(new[] { "quan1", "quan2", "quan3", "quan4" }, json.RootElement.GetProperty("group1").EnumerateArray().Select(e => e.GetString()));
			Assert.Equal(new[] { "Pos", "quan1L", "Box_quan1L", "quan1R", "Box_quan1R", "Mark" }, json.RootElement.GetProperty("parts1").GetProperty("quan1").EnumerateObject().Select(p => p.Name));
			Assert.Equal(new[] { "Pos" }, json.RootElement.GetProperty("parts1").GetProperty("quan4").EnumerateObject().Select(p => p.Name));
		}
	}

	[Fact]
	public void AnEditorWithoutLevelNameDoesNothing()
	{
		Load("Level_Editor_1");
		Object.FindObjectOfType<EditorReadOrWrite>().levelName = string.Empty;
		Wait(0.6f);
		// An empty levelName stops both reading and writing: no helper object and no spot appear.
		Assert.False(Find("EditorReadData") || Find("CreateSceneData"));
		Assert.Null(Find("quan1"));
	}
}
