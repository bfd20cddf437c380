// Stand-in for Unity (not Unity's code): time, screen, input, GUI, preferences, log and level loading.
// What the engine would take from a device is set by the host (see Host).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape
	}

	public enum ScaleMode
	{
		ScaleToFit
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>();
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		internal static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return pressed.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return keysPressed.Contains(key); }

		public static float GetAxisRaw(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}
	}

	// The "screen" of a frame is the text of what the GUI draws in it; a click names a button by the start of its text.
	public static class GUI
	{
		internal static readonly List<string> drawn = new List<string>();
		internal static string click;

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			drawn.Add("(" + (image == null ? "no image" : image.name) + ")");
		}

		public static void Label(Rect position, string text) { drawn.Add(text); }

		public static bool Button(Rect position, string text)
		{
			drawn.Add("[" + text + "]");
			if (click == null || !text.StartsWith(click, StringComparison.Ordinal))
				return false;
			click = null;
			return true;
		}
	}

	// Kept in the file that the host names, or in memory when it names none.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		internal static void Open(string path)
		{
			values.Clear();
			file = path;
			if (file == null || !File.Exists(file))
				return;
			foreach (string line in File.ReadAllLines(file))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
					values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		static void Set(string key, string value)
		{
			values[key] = value;
			if (file == null)
				return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(file, lines);
		}

		static string Get(string key)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : null;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key)
		{
			int value;
			return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static float GetFloat(string key)
		{
			float value;
			return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
		}

		public static string GetString(string key) { return Get(key) ?? ""; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			if (Host.Log != null)
				Host.Log(message == null ? "Null" : message.ToString());
		}
	}

	public static class Application
	{
		// As in Unity, the level is replaced at the end of the frame.
		public static void LoadLevel(string name)
		{
			Scene.levelToLoad = name;
		}
	}
}
