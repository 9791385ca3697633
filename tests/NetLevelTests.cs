/*
 * Drives the networked spot-the-difference level end to end. Each test seeds global level state,
 * loads the Home scene and then level_Net1, and advances frames, simulated taps and waits before
 * checking logs, scene objects, the download cache and saved progress. Download tests scope a
 * LoopbackServer in a using block and fill its files map with the reachability response and level
 * bundles; assertions after that block read only what was logged or cached while it served.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NetLevelTests : GameTest
{
	/// <summary>
	/// Name, id and Lv1_Count are set before loading so the level's start-up code reads them, and
	/// the two frames let that start-up run before callers assert.
	/// </summary>
	static void StartNetLevel(string level, int id)
	{
		GlobalVariable.current_levelName = level;
		GlobalVariable.current_levelId = id;
		GlobalVariable.Lv1_Count = 18;
		Load("Home");
		Load("level_Net1");
		Engine.Frame();
		Engine.Frame();
	}

	static void FindAllPairs()
	{
		// Taps quan1L, quan2L and quan3L, which matches the needCount of 3 in the shipped level,
		// then waits out the completion sequence.
		for (int i = 1; i <= 3; i++) Send("quan" + i + "L", "OnDown");
		Wait(4.5f);
	}

	[Fact]
	public void ShippedLevelLoadsFromStreamingAssetsAndPlaysToTheAward()
	{
		StartNetLevel("levelA_5", 5);
		Assert.True(Logged("load local bundle1: file://"));
		Assert.Null(Find("NetLoading"));
		Assert.NotNull(Find("Net_Pics"));
		Assert.Same(Find("Main Camera").GetComponent<Camera>(), Find("PicRight").GetComponent<ErrorControlForNet>().camera);
		LevelNet1_GameControl control = Object.FindObjectOfType<LevelNet1_GameControl>();
		Assert.Equal(3, control.needCount);
		Assert.Equal(new[] { "quan1R", "quan2R", "quan3R" }, control.quanRight.Select(o => o.name));
		Assert.Equal(new Vector3(3.5f, -1f, 0f).ToString(), Find("quan2R").transform.position.ToString());
		// The pointer sits away from every circle, so the PicLeft tap is expected to spawn an
		// ErrorMark clone rather than match a pair.
		Input.mousePosition = new Vector3(512f, 384f, 0f);
		Send("PicLeft", "OnDown");
		Assert.NotNull(Find("ErrorMark(Clone)"));
		Send("HelpIcon", "OnClickForNet");
		Assert.Equal(Find("quan1R").transform.position.ToString(), Find("Particle(Clone)").transform.position.ToString());
		Wait(10f);
		Assert.Equal(2, Count("[sfx] star"));
		FindAllPairs();
		// Finishing unlocks the next level, Lv1_6, and the map returns to page 1; the 5 second
		// wait covers the switch to Level_Map.
		Assert.Equal(1, GameManager.Instance().GetLevelBeign("Lv1_6"));
		Assert.Equal(1, GlobalVariable.levelMap_current_page);
		Wait(5f);
		Assert.Equal("Level_Map", Application.loadedLevelName);
	}

	[Fact]
	public void WithoutNetworkADialogLeadsBackToTheMap()
	{
		StartNetLevel("levelA_6", 6);
		Assert.True(Logged("network connect fail"));
		// Without a LoopbackServer the reachability check fails, so the dialog appears and its
		// answer button returns to the map.
		Assert.Contains("网络连接失败", LastDialog());
		NativeDialogs.Instance.Answer("返回", string.Empty);
		Engine.Frame();
		Assert.Equal("Level_Map", Application.loadedLevelName);
	}

	[Fact]
	public void LevelIsDownloadedWithProgressThenTakenFromTheCache()
	{
		using (LoopbackServer server = new LoopbackServer())
		{
			// An empty body under this key lets the connectivity check pass so the level download
			// can start.
			server.files["www.baidu.com/"] = new byte[0];
			server.files["/levels/levela_16.1"] = LevelBundle("levelA_16");
			StartNetLevel("levelA_16", 16);
			Assert.True(Find("NetLoading").activeSelf);
			Wait(0.2f);
			Assert.True(Logged("== currentDownloadProgress:"));
			Assert.Contains("%", Find("Percent").GetComponent<tk2dTextMesh>().text);
			Wait(0.5f);
			Assert.Null(Find("NetLoading"));
			// The cache entry is keyed by the lowercase bundle URL with version 1.
			Assert.True(Caching.IsVersionCached("http://levels.example/levels/levela_16.1", 1));
			FindAllPairs();
			Assert.Equal(2, GlobalVariable.levelMap_current_page);
			// With nothing served, the second start can only succeed from the cache, which is why
			// "have cache" and quan3L are checked afterwards.
			server.files.Clear();
			StartNetLevel("levelA_16", 16);
			Wait(0.1f);
		}
		Assert.True(Logged("have cache"));
		Assert.NotNull(Find("quan3L"));
	}

	[Fact]
	public void AFailedDownloadIsNotCachedAndBuildsNoSpots()
	{
		using (LoopbackServer server = new LoopbackServer())
		{
			server.files["www.baidu.com/"] = new byte[0];
			StartNetLevel("levelA_7", 7);
			Wait(0.2f);
		}
		// No bundle is registered for levela_7, so the request fails with 404, and neither a cache
		// entry nor spots should exist.
		Assert.True(Logged("WWW download had an error:404 Not Found"));
		Assert.False(Caching.IsVersionCached("http://levels.example/levels/levela_7.1", 1));
		Assert.Null(Find("quan1L"));
	}

	[Fact]
	public void AZeroCrcLoadsNothingButHidesTheBar()
	{
		using (LoopbackServer server = new LoopbackServer())
		{
			server.files["www.baidu.com/"] = new byte[0];
			GlobalVariable.current_levelName = "levelB_1";
			GlobalVariable.gameLevel = GlobalVariable.GameLevel.Lv2;
			Load("Home");
			Load("level_Net1");
			Engine.Frame();
			// Reflection overwrites the private crc with "0" after one frame, before any download
			// is requested; the level must then request nothing yet still hide NetLoading.
			typeof(SceneLoadNetDataControl).GetField("crc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Object.FindObjectOfType<SceneLoadNetDataControl>(), "0");
			Wait(0.7f);
			Assert.DoesNotContain(server.requests, r => r.Contains("levelb_1"));
		}
		Assert.True(Logged("Level Detail Data CRC is 0"));
		Assert.Null(Find("NetLoading"));
		Assert.Null(Find("quan1L"));
	}

	[Theory]
	[InlineData(GlobalVariable.GameLevel.Lv1, 1, "level100-bgx")]
	[InlineData(GlobalVariable.GameLevel.Lv1, 2, "level200-bgx")]
	[InlineData(GlobalVariable.GameLevel.Lv2, 2, "level300-bgx")]
	[InlineData(GlobalVariable.GameLevel.Lv3, 1, "level400-bgx")]
	public void TallyStarsAndBackgroundFollowPairsAndDifficulty(GlobalVariable.GameLevel level, int pairs, string background)
	{
		StartNetLevel("levelA_5", 5);
		GlobalVariable.gameLevel = level;
		LevelNet1_GameControl control = Object.FindObjectOfType<LevelNet1_GameControl>();
		control.needCount = pairs;
		control.InitData();
		Assert.Equal(background, Image("Bg"));
		Assert.Equal(pairs, control.starInitObjects.Count(o => o.activeSelf));
		// starsPos holds the last pairs of the five star objects; with pairs 2, Skip(3) leaves the
		// fourth and fifth.
		Assert.Equal(control.starInitObjects.Skip(5 - pairs).Select(o => o.transform), control.starsPos);
	}

	[Fact]
	public void DownloadProgressTestDownloadsAndLogsTheCacheState()
	{
		using (LoopbackServer server = new LoopbackServer())
		{
			server.files["levelName=levela_7&ver=1"] = LevelBundle("levelA_7");
			Load("NetDownloadTest");
			Engine.Frame();
			Assert.True(Find("NetLoading").activeSelf);
			Wait(1f);
		}
		Assert.True(Logged("no cache"));
		Assert.True(Logged("Downloaded "));
		// The last log line ending in "cache" must be "have cache", so the cache check after
		// downloading follows the earlier "no cache".
		Assert.True(Engine.log.Last(l => l.EndsWith("cache")) == "have cache");
		Assert.Null(Find("NetLoading"));
	}
}
