// Stands in for the Unity engine's Application, Screen, Handheld, PlayerPrefs, Resources and their enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public static class Application
	{
		internal static string levelName = "", pendingLevel;
		/// <summary>
		/// Only records the name in pendingLevel; Unity loads the scene.
		/// </summary>
		public static void LoadLevel(string name) { pendingLevel = name; }
		public static string loadedLevelName { get { return levelName; } }
		/// <summary>
		/// Always Android here, whatever the machine; Unity gives the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability
		{
			get { return Settings.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
		public static SystemLanguage systemLanguage { get { return Settings.Language; } }
		public static bool isPlaying { get { return true; } }
		public static void OpenURL(string url) { Engine.Log("OpenURL " + url); }
		public static void Quit() { Engine.Log("Application.Quit"); Engine.ApplicationQuit(); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Log("Handheld.Vibrate: the device vibrates"); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int width { get { return Settings.ScreenWidth; } }
		public static int height { get { return Settings.ScreenHeight; } }
		public static int sleepTimeout { get; set; }
	}

	// Kept in <Settings.DataDir>/PlayerPrefs.json; read on first use, written on every Set.
	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
		static Store store;
		static string storePath;

		static string FilePath { get { return Path.Combine(Settings.DataDir, "PlayerPrefs.json"); } }

		static Store Data
		{
			get
			{
				string p = FilePath;
				if (store == null || storePath != p)
				{
					storePath = p;
					store = File.Exists(p) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(p)) : new Store();
				}
				return store;
			}
		}

		static void Save()
		{
			Directory.CreateDirectory(Settings.DataDir);
			File.WriteAllText(storePath, JsonSerializer.Serialize(store));
		}

		internal static void Forget() { store = null; }

		public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Data.strings.Remove(key); store.ints[key] = value; Save(); }
		public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Data.ints.Remove(key); store.strings[key] = value; Save(); }
	}

	public class TextAsset : Object
	{
		byte[] data;
		public TextAsset() { data = new byte[0]; }
		internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources
	{
		// A file under Settings.ResourcesDir with this path and any extension, as a TextAsset; null if none.
		public static Object Load(string path)
		{
			string full = Path.Combine(Settings.ResourcesDir, path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string f in files)
			{
				string n = Path.GetFileName(f);
				// With several files of that stem the first in ordinal order wins, and each
				// becomes a TextAsset whatever it holds, where Unity gives the asset's own type.
				if (n == stem || Path.GetFileNameWithoutExtension(n) == stem)
					return new TextAsset(stem, File.ReadAllBytes(f));
			}
			return null;
		}
		/// <summary>
		/// Unloads nothing.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
