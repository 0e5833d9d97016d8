// Stands in for the Unity engine's Input, Touch and KeyCode; the player feeds it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27, Space = 32 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
	}

	public static class Input
	{
		static Vector2? touch;
		static bool touchPressed, touchDown; // a touch that began counts for anyKeyDown (mouse button 0 on a phone)
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (!touch.HasValue || index != 0) throw new ArgumentException("Index out of bounds.");
			return new Touch { fingerId = 0, position = touch.Value };
		}
		public static bool anyKeyDown { get { return down.Count > 0 || touchDown; } }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		// Player side: a held touch at a screen point (pixels, origin bottom-left), or null when released.
		public static void SetTouch(Vector2? position)
		{
			if (!touch.HasValue && position.HasValue) touchPressed = true;
			touch = position;
		}
		// Player side: GetKeyDown(key) and anyKeyDown are true during the next frame (anyKeyDown also after a touch begins).
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		internal static void BeginFrame() { down = pressed; pressed = new HashSet<KeyCode>(); touchDown = touchPressed; touchPressed = false; }
		internal static void EndFrame() { down.Clear(); touchDown = false; }
		internal static void Reset() { touch = null; pressed.Clear(); down.Clear(); touchPressed = touchDown = false; }
	}
}
