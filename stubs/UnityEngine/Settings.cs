// Stands in for the Unity player's configuration: the settings the engine stand-in reads from the environment.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Settings
	{
		public static string DataDir;
		static string resourcesDir;
		// GAME_RESOURCES, or when not set the Resources folder the build copies beside the program (src/Resources)
		public static string ResourcesDir
		{
			get { return resourcesDir ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { resourcesDir = value; }
		}
		public static SystemLanguage Language;
		public static bool Offline;
		public static int Seed;
		public static float Step;
		public static string ServerHost;
		public static int ServerPort;
		public static int ScreenWidth = 1280, ScreenHeight = 720;

		static Settings() { Load(); }

		public static void Load()
		{
			DataDir = Env("GAME_DATA_DIR") ?? Path.Combine(".", ".data");
			resourcesDir = Env("GAME_RESOURCES");
			SystemLanguage lang;
			Language = Enum.TryParse(Env("GAME_LANGUAGE") ?? "English", true, out lang) ? lang : SystemLanguage.English;
			Offline = Env("GAME_OFFLINE") == "1";
			int i;
			Seed = int.TryParse(Env("GAME_SEED"), out i) ? i : 1;
			float f;
			Step = float.TryParse(Env("GAME_STEP"), System.Globalization.NumberStyles.Float,
				System.Globalization.CultureInfo.InvariantCulture, out f) && f > 0 ? f : 0.02f;
			ServerHost = Env("GAME_SERVER_HOST") ?? "127.0.0.1";
			ServerPort = int.TryParse(Env("GAME_SERVER_PORT"), out i) ? i : 7777;
		}

		static string Env(string name)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? null : v;
		}
	}
}
