// Stand-in for the game engine (UnityEngine): the player loop on a simulated clock, scenes,
// Application, Input, Screen and Debug. The host registers each scene's builder and steps frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The player: a simulated clock that the host and tests step frame by frame.</summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		public static float time;
		public static int frame;
		public static List<string> log = new List<string>();
		internal static bool building;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public Action action;
			public float due;
			public float repeat;
		}

		public static IEnumerable<GameObject> Roots() { return Live().Where(o => o.transform.parent == null); }

		internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.isAsset && !o.destroyed).ToList(); }

		internal static MethodInfo Method(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				if (m != null) return m;
			}
			return null;
		}

		/// <summary>A script's exception is logged and the frame goes on, as in the engine.</summary>
		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException t ? t.InnerException : e;
				Debug.LogError(inner.GetType().Name + ": " + inner.Message);
			}
		}

		internal static void Schedule(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = time + delay, repeat = repeat });
		}

		internal static void After(float delay, Action action) { invokes.Add(new Invocation { action = action, due = time + delay, repeat = -1f }); }

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Builds objects as a scene file would: their scripts wake only when the build ends.</summary>
		public static void Build(Action build)
		{
			HashSet<GameObject> before = new HashSet<GameObject>(objects);
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject go in objects.Where(o => !before.Contains(o) && o.transform.parent == null).ToList()) go.Enter();
		}

		/// <summary>Makes an object, built by the host, an asset: it stays out of the scene and is only instantiated.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
			foreach (Transform child in go.transform) Prefab(child.gameObject);
			return go;
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		public static void Frame()
		{
			frame++;
			time += FrameTime;
			foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started))
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) { mb.started = true; mb.Call("Start"); }
			// Update runs whatever a script's enabled field holds, while Unity skips Update on a
			// disabled script.
			foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) if (!mb.destroyed && mb.gameObject.activeInHierarchy) mb.Call("Update");
			foreach (Invocation i in invokes.Where(i => i.due <= time + 0.0001f).OrderBy(i => i.due).ToList())
			{
				if (!invokes.Contains(i)) continue;
				if (i.action != null) { invokes.Remove(i); Guard(i.action); continue; }
				if (!i.owner) { invokes.Remove(i); continue; }
				if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove(i);
				i.owner.Call(i.method);
			}
			coroutines.RemoveAll(c => c.done || !c.owner || !c.owner.gameObject.activeInHierarchy);
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && c.steppedFrame < frame && c.wakeAt <= time + 0.0001f) c.Step();
			Holoville.HOTween.HOTween.Step(FrameTime);
			Input.keyDown = null;
			if (pendingScene != null) LoadScene();
		}

		public static void Wait(float seconds)
		{
			float end = time + seconds - 0.0001f;
			while (time < end) Frame();
		}

		static IEnumerable<MonoBehaviour> Behaviours() { return Live().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList(); }

		static void LoadScene()
		{
			string name = pendingScene;
			pendingScene = null;
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in Live().Where(o => o.transform.parent == null && !o.keepOnLoad)) go.DestroyTree();
			Application.loadedLevelName = name;
			Debug.Log("[scene] " + name);
			Build(build);
		}
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { ChineseSimplified, ChineseTraditional, English, Unknown }
	public enum KeyCode { None, Escape, Space, Return }

	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		/// <summary>
		/// Fixed values the host may set, while Unity reports the running device and its language.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.ChineseSimplified;
		public static string dataPath = FindDataPath();
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static bool quit;

		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

		/// <summary>The project's src/ folder plays the engine's Assets folder.</summary>
		static string FindDataPath()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return Path.Combine(d.FullName, "src");
			return Directory.GetCurrentDirectory();
		}

		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		/// <summary>
		/// Only logged: nothing opens, and Quit below only sets a flag and logs, where Unity opens
		/// the URL and closes the player.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[open url] " + url); }
		public static void Quit() { quit = true; Debug.Log("[quit]"); }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static KeyCode? keyDown;
		public static void PressKey(KeyCode key) { keyDown = key; }
		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1024 by 768 that the host may change, while Unity gives the actual window size.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Engine.log.Add(line);
			Console.WriteLine(line);
		}

		public static void LogError(object message) { Log("[error] " + message); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}
}
