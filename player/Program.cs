// The start: loads the first scene (argument, default Logo2) and plays typed commands from standard input, one a
// line, until `quit`, Application.Quit or the end of input. Settings come from the environment (see README).
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Settings.Load();
		GamePlayer.Boot(args.Length > 0 ? args[0] : "Logo2");
		string line;
		while (!GamePlayer.Quit && (line = Console.ReadLine()) != null)
			Console.Write(GamePlayer.Exec(line));
		Console.Write(GamePlayer.Exec("quit"));	// the end of input quits the app too
	}
}
