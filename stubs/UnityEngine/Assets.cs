// Stand-in for the game engine (UnityEngine): resources from src/Resources, textures, PlayerPrefs
// in a file, and WWW, Caching and AssetBundle (a zip whose entries are its assets) over HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
		public override string ToString() { return text; }
	}

	public enum TextureFormat { RGBA32 }

	/// <summary>Keeps the image bytes; the size is read from a PNG header.</summary>
	public class Texture2D : Object
	{
		public int width, height;
		byte[] data = new byte[0];

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }

		public bool LoadImage(byte[] bytes)
		{
			// Only PNG data is taken and nothing is decoded: the size is read big-endian from the
			// header (bytes 16 to 19 of 00 00 01 00 give width 256), while Unity's LoadImage also
			// reads JPG, so a .jpg here fails and the texture stays 2 by 2.
			if (bytes == null || bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') return false;
			data = bytes;
			width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
			height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
			return true;
		}

		public void Apply() { }
		/// <summary>
		/// Gives back the loaded bytes as they are, an empty array before any LoadImage, where
		/// Unity encodes the texture's pixels.
		/// </summary>
		public byte[] EncodeToPNG() { return data; }
	}

	public static class Resources
	{
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>The host registers a prefab, as the engine would load it from an asset.</summary>
		public static void Register(GameObject prefab) { prefabs[prefab.name] = Engine.Prefab(prefab); }

		public static Object Load(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
			string stem = Path.GetFileName(path);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileName(f) == stem || Path.GetFileNameWithoutExtension(f) == stem) : null;
			if (file == null) return null;
			switch (Path.GetExtension(file))
			{
				case ".png":
				case ".jpg":
					Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA32, false) { name = stem };
					texture.LoadImage(File.ReadAllBytes(file));
					return texture;
				case ".wav":
				case ".mp3":
				case ".ogg":
					return new AudioClip { name = stem };
				default:
					return new TextAsset { name = stem, text = File.ReadAllText(file) };
			}
		}
	}

	/// <summary>Saved in PlayerPrefs.json under the persistent data path, written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values()
		{
			if (values != null && loadedFrom == FilePath) return values;
			loadedFrom = FilePath;
			values = new Dictionary<string, object>();
			if (File.Exists(FilePath))
				foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
					values[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
			return values;
		}

		static void Set(string key, object value)
		{
			Values()[key] = value;
			// Every set is written to the file at once, while Unity keeps changes in memory until
			// Save or quit.
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values()));
		}

		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Values().TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static string GetString(string key, string defaultValue = "") { return Values().TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	internal static class Web
	{
		/// <summary>A client that honours the standard proxy setting, read at each request.</summary>
		internal static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
			HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
			if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
			return new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
		}
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }

		internal static string File(string url, int version)
		{
			string key = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url)));
			return Path.Combine(Application.persistentDataPath, "Caching", key + "." + version);
		}

		public static bool IsVersionCached(string url, int version) { return System.IO.File.Exists(File(url, version)); }
	}

	/// <summary>A load that moves on by one step each time isDone is asked, once a frame (a cached or local file in
	/// one step, a download a chunk a step); a coroutine that yields it waits until it is done.</summary>
	public class WWW : IDisposable, System.Collections.IEnumerator
	{
		public string error;
		public float progress;
		public byte[] bytes;
		readonly string url;
		readonly string cacheFile;
		bool done;
		HttpClient client;
		Stream stream;
		long length;
		MemoryStream received;
		AssetBundle bundle;

		WWW(string url, int version)
		{
			this.url = url;
			cacheFile = Caching.File(url, version);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, version); }
		/// <summary>
		/// The crc is ignored, so nothing is checked, while Unity fails the load on a mismatch.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url, version); }

		public bool isDone
		{
			get
			{
				if (!done) Advance();
				return done;
			}
		}

		public bool MoveNext() { return !isDone; }
		public object Current { get { return null; } }
		public void Reset() { }

		void Advance()
		{
			try
			{
				if (stream == null)
				{
					if (System.IO.File.Exists(cacheFile)) { Finish(System.IO.File.ReadAllBytes(cacheFile)); return; }
					if (url.StartsWith("file://"))
					{
						string path = url.Substring("file://".Length);
						if (System.IO.File.Exists(path)) Finish(System.IO.File.ReadAllBytes(path));
						else Fail("Couldn't open file " + path);
						return;
					}
					client = Web.Client();
					// The headers are awaited on the calling thread, so the frame stalls until
					// they come or the ten-second timeout passes, while Unity downloads in the
					// background.
					HttpResponseMessage response = client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) { Fail((int)response.StatusCode + " " + response.ReasonPhrase); return; }
					length = response.Content.Headers.ContentLength ?? 0;
					stream = response.Content.ReadAsStream();
					received = new MemoryStream();
					return;
				}
				byte[] chunk = new byte[1024];
				int n = stream.Read(chunk, 0, chunk.Length);
				if (n == 0)
				{
					byte[] data = received.ToArray();
					Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
					System.IO.File.WriteAllBytes(cacheFile, data);
					Finish(data);
					return;
				}
				received.Write(chunk, 0, n);
				progress = length > 0 ? (float)received.Length / length : 0.5f;
			}
			catch (Exception e)
			{
				Fail(e.GetBaseException().Message);
			}
		}

		void Finish(byte[] data)
		{
			bytes = data;
			progress = 1f;
			done = true;
			Dispose();
		}

		void Fail(string message)
		{
			error = message;
			done = true;
			Dispose();
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && bytes != null) bundle = AssetBundle.FromBytes(bytes);
				return bundle;
			}
		}

		public void Dispose()
		{
			stream?.Dispose();
			client?.Dispose();
			stream = null;
			client = null;
		}
	}

	/// <summary>A zip: text entries are text assets, a ".prefab" entry the prefab registered under its name.</summary>
	public class AssetBundle : Object
	{
		Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();

		internal static AssetBundle FromBytes(byte[] data)
		{
			try
			{
				AssetBundle bundle = new AssetBundle();
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data)))
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						MemoryStream content = new MemoryStream();
						using (Stream s = entry.Open()) s.CopyTo(content);
						bundle.entries[entry.Name] = content.ToArray();
					}
				return bundle;
			}
			catch (InvalidDataException)
			{
				Debug.LogError("The asset bundle can't be loaded: not a bundle");
				return null;
			}
		}

		public Object LoadAsset(string name)
		{
			string key = entries.Keys.FirstOrDefault(k => k == name || Path.GetFileNameWithoutExtension(k) == name);
			if (key == null) return null;
			if (Path.GetExtension(key) == ".prefab")
				return Resources.prefabs.TryGetValue(Path.GetFileNameWithoutExtension(key), out GameObject prefab) ? prefab : null;
			return new TextAsset { name = name, text = Encoding.UTF8.GetString(entries[key]) };
		}

		/// <summary>
		/// The argument is ignored: only the bundle is marked destroyed and assets taken from it
		/// stay, where Unity with true also unloads them.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}
}
