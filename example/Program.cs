// The start: registers the scenes, loads "Splash" and runs frames on the simulated clock while it
// reads typed commands. Options: --data FOLDER (the persistent-data folder), --scene NAME (a scene
// to start at instead of Splash).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Invariant culture makes every later float.Parse, int.Parse and ToString, the mouse and
		// screen commands included, read and write '.' decimals whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// IndexOf gives -1 for an absent option. The option's value is the argument after it, so
		// an option given last throws IndexOutOfRangeException.
		int data = Array.IndexOf(args, "--data"), scene = Array.IndexOf(args, "--scene");
		Application.persistentDataPath = data >= 0 ? args[data + 1] : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "spot-the-pairs");
		Console.WriteLine("persistent data: " + Application.persistentDataPath);
		Scenes.Register();
		Debug.Log("[scene manager] " + GameEnvironment.Instance.SceneManager.ConfigurationName);
		Application.LoadLevel(scene >= 0 ? args[scene + 1] : "Splash");
		Engine.Frame();
		BlockingCollection<string> lines = new BlockingCollection<string>();
		// Console.ReadLine blocks, so reading runs on a background thread that feeds the queue. At
		// end of input CompleteAdding marks the queue finished, and IsBackground lets the process
		// exit while the thread still waits.
		Thread reader = new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true };
		reader.Start();
		while (!Application.quit)
		{
			// Waits at most 33 ms for a command; a frame runs whether or not one came, so frames
			// keep advancing while nothing is typed.
			if (lines.TryTake(out string line, 33))
			{
				// Any exception from a command, such as a missing argument or a bad number, prints
				// its innermost message and the loop goes on.
				try { Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
				catch (Exception e) { Console.WriteLine("[exception] " + e.GetBaseException().Message); }
			}
			else if (lines.IsCompleted) break;
			Engine.Frame();
		}
	}

	static void Run(string[] c)
	{
		if (c.Length == 0) return;
		switch (c[0])
		{
			case "send":
				GameObject target = GameObject.Find(c[1]);
				if (!target) { Console.WriteLine("no active object " + c[1]); return; }
				// Words after the method name are rejoined with single spaces into one string
				// argument, so "send Menu Say a  b" passes "a b"; with no such words the argument
				// is null.
				target.SendMessage(c[2], c.Length > 3 ? string.Join(" ", c.Skip(3)) : null);
				break;
			case "wait":
				Engine.Wait(float.Parse(c[1], CultureInfo.InvariantCulture));
				break;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(c[1]), float.Parse(c[2]), 0f);
				break;
			case "key":
				// Name matching ignores case; an unknown name throws and is reported by the loop.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), c[1], true));
				break;
			case "screen":
				Screen.width = int.Parse(c[1]);
				Screen.height = int.Parse(c[2]);
				break;
			case "platform":
				Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), c[1], true);
				break;
			case "answer":
				NativeDialogs.Instance.Answer(c[1], string.Join(" ", c.Skip(2)));
				break;
			case "show":
				Console.WriteLine("scene " + Application.loadedLevelName + ", time " + Engine.time.ToString("0.00"));
				foreach (GameObject go in Engine.Roots()) Show(go, 1);
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("commands: send OBJECT METHOD [ARG], wait SECONDS, mouse X Y, key NAME, screen W H, platform NAME, answer BUTTON [TEXT], show, quit");
				break;
		}
	}

	static void Show(GameObject go, int depth)
	{
		// An inactive object is skipped together with all its children.
		if (!go.activeInHierarchy) return;
		// Indent is two spaces per depth, and roots are printed at depth 1.
		string line = new string(' ', depth * 2) + go.name + " " + go.transform.position;
		tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
		if (sprite) line += " sprite=" + sprite.spriteName + " alpha=" + sprite.color.a.ToString("0.##");
		tk2dSpriteFromTexture picture = go.GetComponent<tk2dSpriteFromTexture>();
		if (picture && picture.texture) line += " texture=" + picture.texture.width + "x" + picture.texture.height;
		tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
		if (text) line += " text=\"" + text.text + "\"";
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio) line += audio.isPlaying ? " playing" + (audio.mute ? " muted" : "") + " volume=" + audio.volume : " silent";
		Console.WriteLine(line);
		foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
	}
}
