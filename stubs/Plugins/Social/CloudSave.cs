// Stands in for the sign-in service's cloud storage of saved games (Unity's Social API has none): the signed-in
// player's one saved game, as text, kept in <data dir>/CloudSave.txt, apart from the game's local save.
using System.IO;
using UnityEngine;

public static class CloudSave
{
	static string FilePath { get { return Path.Combine(Settings.DataDir, "CloudSave.txt"); } }

	public static void Save(string text)
	{
		Directory.CreateDirectory(Settings.DataDir);
		File.WriteAllText(FilePath, text);
	}

	// The text last saved; "" when none.
	public static string Load()
	{
		return File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
	}
}
