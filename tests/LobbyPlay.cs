using System;
using System.IO;
using UnityEngine;
using Xunit;

// What the tests that play scenes share: a fresh data folder with repeatable settings, the clean-up, and
// clicks, keys and waits that let each popup settle.
static class LobbyPlay
{
	public static void NewData()
	{
		Settings.DataDir = Path.Combine(Path.GetTempPath(), "lobby-" + Guid.NewGuid().ToString("N"));
		Settings.Offline = true;
		Settings.Language = SystemLanguage.English;
		Settings.Seed = 1;
	}

	public static void End()
	{
		string dir = Settings.DataDir;
		Engine.Reset();
		Settings.Load();
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	// Clicks each button in turn, letting the popup it opens or closes settle.
	public static void Click(params string[] names)
	{
		foreach (string name in names)
		{
			string said = GamePlayer.Exec("click " + name);
			Assert.DoesNotContain("no active object", said);
			Assert.DoesNotContain("error:", said);
			Wait(0.3f);
		}
	}

	public static void Key()
	{
		GamePlayer.Exec("key Escape");
		Wait(0.3f);
	}

	public static void Wait(float seconds)
	{
		GamePlayer.Exec("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	public static int Count(string text, string part)
	{
		return (text.Length - text.Replace(part, "").Length) / part.Length;
	}
}
