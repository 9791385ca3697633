using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine: every static of the game and the example set anew, and
/// PlayerPrefs in a fresh persistent-data folder. The scenes are the example's.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Reset(typeof(GlobalVariable).Assembly);
		Reset(typeof(Scenes).Assembly);
		Application.persistentDataPath = dataFolder;
		Environment.SetEnvironmentVariable("http_proxy", null);
		Scenes.Register();
	}

	static void Reset(Assembly assembly)
	{
		foreach (Type t in assembly.GetTypes().Where(t => !t.Name.Contains('<') && !t.ContainsGenericParameters))
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && !f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer == null) continue;
			DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}
	}

	public virtual void Dispose()
	{
		Environment.SetEnvironmentVariable("http_proxy", null);
		if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
	}

	/// <summary>Loads the scene at the end of a frame; its scripts start with the next one.</summary>
	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Frame();
		Assert.Equal(scene, Application.loadedLevelName);
	}

	protected static void Wait(float seconds) { Engine.Wait(seconds); }
	protected static void Send(string name, string method, object arg = null) { Find(name).SendMessage(method, arg); }
	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static string Image(string name) { return Find(name).GetComponent<tk2dBaseSprite>().spriteName; }
	protected static float Alpha(string name) { return Find(name).GetComponent<tk2dBaseSprite>().color.a; }
	protected static bool Logged(string text) { return Engine.log.Any(l => l.Contains(text)); }
	protected static int Count(string text) { return Engine.log.Count(l => l.Contains(text)); }
	protected static string LastDialog() { return Engine.log.Last(l => l.StartsWith("[dialog")); }

	/// <summary>Answers the open parents' gate with the sum it asks, or with a wrong one.</summary>
	protected static void AnswerGate(bool right)
	{
		string[] sum = LastDialog().Split('|')[1].Split('=')[0].Split('+');
		int answer = int.Parse(sum[0].Trim().Split('：').Last()) + int.Parse(sum[1]);
		NativeDialogs.Instance.Answer(NativeDialogs.Instance.buttons[1], (right ? answer : answer + 1).ToString());
	}

	/// <summary>A level bundle: the shipped layout of levelA_5 under another level's name.</summary>
	protected static byte[] LevelBundle(string levelName)
	{
		MemoryStream zip = new MemoryStream();
		using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
		{
			using (StreamWriter w = new StreamWriter(archive.CreateEntry(levelName + ".json").Open()))
				w.Write(File.ReadAllText(Path.Combine(Application.dataPath, "GameApp/CreateNetDataConfigs/levelA_5.json")));
			archive.CreateEntry("Net_Pics.prefab");
		}
		return zip.ToArray();
	}
}

/// <summary>
/// A loopback HTTP server that the standard proxy setting points the game at: it answers each
/// request whose URL ends with a known path, and 404 to the rest.
/// </summary>
public sealed class LoopbackServer : IDisposable
{
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
	public readonly List<string> requests = new List<string>();

	public LoopbackServer()
	{
		listener.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (true)
		{
			TcpClient client;
			try { client = listener.AcceptTcpClient(); }
			catch (Exception) { return; }
			try
			{
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string url = reader.ReadLine().Split(' ')[1];
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				lock (requests) requests.Add(url);
				byte[] body = files.Where(f => url.EndsWith(f.Key)).Select(f => f.Value).FirstOrDefault();
				string head = body == null ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0" : "HTTP/1.1 200 OK\r\nContent-Length: " + body.Length;
				stream.Write(Encoding.ASCII.GetBytes(head + "\r\nConnection: close\r\n\r\n"));
				if (body != null) stream.Write(body);
			}
			catch (IOException) { }
			finally { client.Dispose(); }
		}
	}

	public void Dispose() { listener.Stop(); }
}
