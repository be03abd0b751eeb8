// Stand-in for the Unity engine (not here): time, the phone's sensors and settings, saved preferences
// and the log, only what the game calls. The device is not here: Handheld.Vibrate prints a line.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, fixedTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	public static class Input
	{
		/// <summary>The phone's accelerometer, set by whoever plays the headset.</summary>
		public static Vector3 acceleration;
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static float value { get { return (float)s_random.NextDouble(); } }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class Application
	{
		public static int targetFrameRate;
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Handheld: vibrate"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>Integers kept as key=value lines in a file outside the project, read once.</summary>
	public static class PlayerPrefs
	{
		public static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".football-header-prefs");

		static Dictionary<string, int> s_values;

		static Dictionary<string, int> Values()
		{
			if (s_values == null)
			{
				s_values = new Dictionary<string, int>();
				foreach (string line in File.Exists(filePath) ? File.ReadAllLines(filePath) : new string[0])
				{
					string[] pair = line.Split('=');
					s_values[pair[0]] = int.Parse(pair[1]);
				}
			}
			return s_values;
		}

		public static int GetInt(string key, int defaultValue) { return Values().TryGetValue(key, out int value) ? value : defaultValue; }

		public static void SetInt(string key, int value) { Values()[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values())
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(filePath, lines);
		}
	}
}
