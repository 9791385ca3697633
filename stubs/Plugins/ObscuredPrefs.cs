// Stand-in for the anti-cheat plug-in's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): the
// values are kept in the engine stand-in's PlayerPrefs, under the same key.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static string CryptoKey = string.Empty;
		public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
		public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
		public static void Save() { PlayerPrefs.Save(); }
	}
}
