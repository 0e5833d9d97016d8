// Stands in for the Unity engine's Time, Random, Mathf and Debug.
using System;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		internal static float delta, unscaledDelta;
		internal static double timeD, realtimeD;
		// game time in seconds (scaled by timeScale), used by WaitForSeconds, Animation, ParticleSystem
		internal static float time { get { return (float)timeD; } }
		public static float deltaTime { get { return delta; } }
		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0 ? 0 : value; }
		}
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		// simulated: the sum of unscaled frame steps
		public static float realtimeSinceStartup { get { return (float)realtimeD; } }
		internal static void Reset() { scale = 1f; delta = unscaledDelta = 0f; timeD = realtimeD = 0; }
	}

	public static class Random
	{
		static System.Random rng;
		/// <summary>
		/// Seeded from Settings.Seed (1 unless GAME_SEED is set), so every run repeats the same
		/// values, unlike Unity, which seeds randomly at startup.
		/// </summary>
		static System.Random Rng { get { return rng ?? (rng = new System.Random(Settings.Seed)); } }
		internal static void Reseed() { rng = new System.Random(Settings.Seed); }

		// upper bound excluded
		public static int Range(int min, int max) { return max <= min ? min : min + Rng.Next(max - min); }
		// both bounds included
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(Rng.Next(0x1000001) / (double)0x1000000);
		}
		public static int RandomRange(int min, int max) { return Range(min, max); }
		public static float RandomRange(float min, float max) { return Range(min, max); }
	}

	public static class Mathf
	{
		public const float PI = 3.14159274f;
		internal const float Rad2Deg = 57.29578f;
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Log("ERROR: " + (message == null ? "Null" : message.ToString())); }
		public static void LogWarning(object message) { Engine.Log("WARNING: " + (message == null ? "Null" : message.ToString())); }
		/// <summary>
		/// Only writes a log line, where Unity's Debug.Break pauses the editor.
		/// </summary>
		public static void Break() { Engine.Log("Debug.Break"); }
	}
}
