// Stand-ins for device and service plug-ins that can't be had here: SoundManager (audio device),
// NativeDialogs (device dialogs), Umeng.Analytics (analytics service), Platforms and AspectRatios
// (device queries), and the scene manager add-on (SMSceneManager and its loaders). Plain: they log,
// keep what the host answers, and read the engine stand-in's settings.
using System;
using UnityEngine;

public enum SoundDuckingSetting { DoNotDuck, OnlyDuckSoundFX, OnlyDuckMusic, DuckAll }

public class SoundManager
{
	public delegate void SongCallBack();

	public static void PlaySFX(AudioClip clip, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3), SongCallBack runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck, float duckVolume = 0f, float duckPitch = 1f)
	{
		// Plays nothing: only the clip's name is logged, every other argument is ignored and
		// runOnEndFunction is never called, where the sound plug-in plays the clip.
		Debug.Log("[sfx] " + (clip ? clip.name : "none"));
	}

	public static void Stop() { Debug.Log("[sfx] stop"); }
}

/// <summary>A dialog waits, with its callback, until the host answers it with a button and typed text.</summary>
public class NativeDialogs
{
	public static NativeDialogs Instance = new NativeDialogs();
	public string[] buttons;
	public bool progressShown;
	Action<string, string> pending;

	public void ShowPromptMessageBox(string title, string message, string[] buttons, bool secure, Action<string, string> callback)
	{
		Open("prompt", title, message, buttons, callback);
	}

	public void ShowMessageBox(string title, string message, string[] buttons, bool secure, Action<string> callback)
	{
		Open("message", title, message, buttons, (text, button) => callback(button));
	}

	void Open(string kind, string title, string message, string[] buttons, Action<string, string> callback)
	{
		this.buttons = buttons;
		pending = callback;
		Debug.Log("[dialog " + kind + "] " + title + " | " + message + " | buttons: " + string.Join(", ", buttons));
	}

	/// <summary>Closes the open dialog as if the user pressed the button after typing text.</summary>
	public void Answer(string button, string text)
	{
		Action<string, string> callback = pending;
		pending = null;
		buttons = null;
		if (callback == null) { Debug.Log("[dialog] none open"); return; }
		callback(text ?? string.Empty, button);
	}

	public void ShowProgressDialog(string title, string message, bool cancelable, bool spin)
	{
		progressShown = true;
		Debug.Log("[progress] " + message);
	}

	public void HideProgressDialog()
	{
		progressShown = false;
		Debug.Log("[progress] hidden");
	}
}

namespace Umeng
{
	public class Analytics
	{
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Debug.Log("[analytics] start " + appKey + " " + channelId); }
		public static void SetLogEnabled(bool value) { }
	}
}

public enum Platform { iPhone, iPad, Android, Unknown }

public static class Platforms
{
	public static Platform platform
	{
		get
		{
			if (Application.platform == RuntimePlatform.Android) return Platform.Android;
			if (Application.platform != RuntimePlatform.IPhonePlayer) return Platform.Unknown;
			return AspectRatios.GetAspectRatio() == AspectRatio.Aspect4by3 ? Platform.iPad : Platform.iPhone;
		}
	}
}

public enum AspectRatio { Aspect4by3, Aspect3by2, Aspect16by9, Aspect16by10, AspectOthers }

public static class AspectRatios
{
	public static AspectRatio GetAspectRatio()
	{
		float r = (float)Math.Max(Screen.width, Screen.height) / Math.Min(Screen.width, Screen.height);
		if (Math.Abs(r - 4f / 3f) < 0.01f) return AspectRatio.Aspect4by3;
		if (Math.Abs(r - 1.5f) < 0.01f) return AspectRatio.Aspect3by2;
		if (Math.Abs(r - 16f / 10f) < 0.01f) return AspectRatio.Aspect16by10;
		if (Math.Abs(r - 16f / 9f) < 0.01f) return AspectRatio.Aspect16by9;
		return AspectRatio.AspectOthers;
	}
}

public class SMSceneConfiguration
{
	public string name;
}

public static class SMSceneConfigurationLoader
{
	public static SMSceneConfiguration LoadActiveConfiguration(string name) { return new SMSceneConfiguration { name = name }; }
}

public class SMLevelProgress
{
	public string configurationName;
	public SMLevelProgress(string configurationName) { this.configurationName = configurationName; }
}

public class SMSceneManager
{
	SMSceneConfiguration configuration;
	public SMLevelProgress LevelProgress;
	public SMSceneManager(SMSceneConfiguration configuration) { this.configuration = configuration; }
	public string ConfigurationName { get { return configuration.name; } }
}
