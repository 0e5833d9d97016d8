// The player's command layer, shared by the console program and the tests: boots a scene, runs typed commands
// ("click NAME", "touch X Y", "release", "key KEYCODE", "send OBJECT METHOD", "pause", "resume", "wait SECONDS",
// "show", "quit") and returns what they printed. Only `wait` and `key` advance the game (by frames of Settings.Step):
// `key` holds the key down for one frame and runs one more, so what the press woke up has started.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class GamePlayer
{
	// true after `quit` or Application.Quit
	public static bool Quit { get { return Engine.QuitRequested; } }

	public static void Boot(string scene)
	{
		Guard(() =>
		{
			Engine.Reset();
			Engine.Log = Print;
			Engine.SceneBuilder = Scenes.Build;
			Engine.LoadScene(scene);
		});
		Frames(1);
	}

	public static string Exec(string line)
	{
		return Capture(() => Run(line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)));
	}

	// Scene name; per active object in creation order: open popups (objects holding an AnimationMaker, or a UIPanel
	// with the TweenScale PopupManager closes popups by), label texts, progress bar values, running tweens (an
	// object's first one), playing frame animations (UIAniplayerR: the animation id of its state and the frame);
	// then the clickable buttons (active, enabled, collider on).
	public static string Show()
	{
		StringBuilder sb = new StringBuilder("scene: " + Application.loadedLevelName + "\n");
		List<string> buttons = new List<string>();
		foreach (GameObject go in Engine.AllObjects)
		{
			if (!go.activeInHierarchy)
				continue;
			if (TakesClicks(go))
				buttons.Add(go.name);
			if (go.GetComponent<AnimationMaker>() != null || (go.GetComponent<UIPanel>() != null && go.GetComponent<TweenScale>() != null))
				sb.Append("popup: " + go.name + "\n");
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text))
				sb.Append("label " + go.name + ": " + label.text.Replace("\n", " / ") + "\n");
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			if (bar != null)
				sb.Append("bar " + go.name + ": " + bar.value.ToString("0.##", CultureInfo.InvariantCulture) + "\n");
			UITweener tween = go.GetComponent<UITweener>();
			if (tween != null && tween.enabled)
				sb.Append("tween: " + go.name + "\n");
			UIAniplayerR ani = go.GetComponent<UIAniplayerR>();
			if (ani != null && ani.IsPlaying())
			{
				int id = go.GetComponent<UIStateR>().mSTATE == UIStateR.STATE.EXECUTE ? ani.Execute : ani.Basic;
				sb.Append("animation: " + go.name + " " + id + " frame " + ani.GetCurrentFrame() + "\n");
			}
		}
		sb.Append("buttons: " + string.Join(" ", buttons) + "\n");
		return sb.ToString();
	}

	static void Run(string[] a)
	{
		string cmd = a.Length > 0 ? a[0].ToLowerInvariant() : "";
		float x, y;
		KeyCode key;
		switch (cmd)
		{
			case "":
				return;
			case "click":
				if (a.Length == 2) { Click(a[1]); return; }
				break;
			case "touch":
				if (a.Length == 3 && Num(a[1], out x) && Num(a[2], out y)) { Input.SetTouch(new Vector2(x, y)); return; }
				break;
			case "release":
				Input.SetTouch(null);
				return;
			case "key":
				if (a.Length != 2)
					break;
				if (Enum.TryParse(a[1], true, out key)) { Input.PressKey(key); Frames(2); }
				else Console.WriteLine("unknown key " + a[1]);
				return;
			case "send":
				if (a.Length == 3)
				{
					GameObject go = Engine.FindNewestActive(a[1]);
					if (go == null) Console.WriteLine("no active object " + a[1]);
					else Guard(() => go.SendMessage(a[2]));
					return;
				}
				break;
			case "pause":
			case "resume":
				Guard(() => Engine.ApplicationPause(cmd == "pause"));
				return;
			case "wait":
				if (a.Length == 2 && Num(a[1], out x) && x >= 0) { Frames((int)Math.Ceiling(x / Settings.Step - 1e-4)); return; }
				break;
			case "show":
				Console.Write(Show());
				return;
			case "quit":
				Guard(Engine.ApplicationQuit);
				return;
		}
		Console.WriteLine("unknown command: " + string.Join(" ", a) + " (click NAME, touch X Y, release, key KEYCODE, send OBJECT METHOD, pause, resume, wait SECONDS, show, quit)");
	}

	// click NAME: the newest active object of that name; a toggle on it flips, then its UIButton's onClick runs
	// (the clicked object is passed to methods that take a GameObject). A tap comes frames after what the last one
	// opened, so what has not started yet starts first.
	static void Click(string name)
	{
		Guard(Engine.RunStarts);
		GameObject go = Engine.FindNewestActive(name);
		if (go == null) { Console.WriteLine("no active object " + name); return; }
		UIButton button = go.GetComponent<UIButton>();
		UIToggle toggle = go.GetComponent<UIToggle>();
		if (button == null) Console.WriteLine(name + " is not a button");
		else if (!TakesClicks(go)) Console.WriteLine(name + " does not take clicks now (button or collider off)");
		else Guard(() => { if (toggle != null) toggle.value = !toggle.value; button.Click(); });
	}

	// NGUI's rule: an enabled button whose collider (if any) is on.
	static bool TakesClicks(GameObject go)
	{
		UIButton button = go.GetComponent<UIButton>();
		Collider collider = go.GetComponent<Collider>();
		return button != null && button.enabled && (collider == null || collider.enabled);
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Quit; i++)
			Guard(Engine.Step);
	}

	// Game code that throws: one line and the first lines of its stack; the player goes on.
	static void Guard(Action action)
	{
		try { action(); }
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string[] stack = (e.StackTrace ?? "").Split('\n');
			Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
			for (int i = 0; i < stack.Length && i < 3; i++) Console.WriteLine(stack[i].TrimEnd());
		}
	}

	// Debug.Log sink: a logged exception keeps its first line and the first lines of its stack.
	static void Print(string s)
	{
		string[] lines = s.Split('\n');
		int frames = 0, n = 0;
		while (n < lines.Length && (!lines[n].TrimStart().StartsWith("at ") || ++frames <= 3)) n++;
		Console.Out.WriteLine(string.Join("\n", lines, 0, n).TrimEnd());
	}

	static bool Num(string s, out float v)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
	}

	static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try { Guard(action); }
		finally { Console.SetOut(console); }
		return sw.ToString();
	}
}
