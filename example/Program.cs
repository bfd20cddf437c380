// The start: does the Unity player's part for the game. It registers the levels, loads "Logo", runs frames,
// feeds them the input script named on the command line and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Holds the last text printed for each TextMesh, so PrintTexts reports a text only when it
	/// changes rather than every frame.
	/// </summary>
	static readonly Dictionary<TextMesh, string> textsShown = new Dictionary<TextMesh, string>();

	static string Stamp()
	{
		// Game time in seconds with two decimals, right-aligned in seven characters and with an
		// invariant decimal point; 3.5 gives "[   3.50] ".
		return string.Format(CultureInfo.InvariantCulture, "[{0,7:F2}] ", Time.time);
	}

	static int Main(string[] args)
	{
		if (args.Length != 1 || !File.Exists(args[0]))
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- SCRIPT   (one '<seconds> <command>' a line; see README.md)");
			return 2;
		}
		List<KeyValuePair<float, string>> script = new List<KeyValuePair<float, string>>();
		string[] lines = File.ReadAllLines(args[0]);
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			// Splits at the first space only, so "1.5 hold Fire" yields time 1.5 and command "hold
			// Fire", and the command keeps its inner spaces.
			string[] parts = line.Split(new char[] { ' ' }, 2);
			float time;
			if (parts.Length < 2 || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out time))
			{
				Console.Error.WriteLine(args[0] + ":" + (i + 1) + ": expected '<seconds> <command>'");
				return 2;
			}
			script.Add(new KeyValuePair<float, string>(time, parts[1].Trim()));
		}
		// List.Sort is not stable, so lines with equal times may run in a different order from the
		// file.
		script.Sort((a, b) => a.Key.CompareTo(b.Key));

		Host.Log = message => Console.WriteLine(Stamp() + "log: " + message);
		Host.PrefsFile = "playerprefs.txt";
		// The seed is fixed, so Random.Range draws repeat from run to run with the same script.
		UnityEngine.Random.seed = 1;
		Levels.Register();
		Host.LoadLevel("Logo");

		string screen = null;
		int next = 0;
		while (true)
		{
			// Runs every command that is due before the next frame. The 0.0001 s slack keeps a
			// command at 2.0 from slipping a frame when Time.time is 1.99999.
			for (; next < script.Count && script[next].Key <= Time.time + 0.0001f; next++)
			{
				Console.WriteLine(Stamp() + "> " + script[next].Value);
				if (script[next].Value == "quit")
					return 0;
				if (!Apply(script[next].Value))
				{
					Console.Error.WriteLine("unknown command: " + script[next].Value);
					return 2;
				}
			}
			// A script must end with quit; reaching its end any other way exits with code 2.
			if (next == script.Count)
			{
				Console.Error.WriteLine("the script ended without 'quit'");
				return 2;
			}
			Host.Frame();
			string shown = string.Join(" | ", Host.Screen);
			if (shown != screen)
				Console.WriteLine(Stamp() + "screen: " + shown);
			screen = shown;
			PrintTexts();
		}
	}

	/// <summary>
	/// The first word picks the command and rest is everything after it. A false result makes Main
	/// report an unknown command and exit with 2.
	/// </summary>
	static bool Apply(string command)
	{
		string[] words = command.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string rest = command.Substring(words[0].Length).Trim();
		float x, y;
		KeyCode key;
		switch (words[0])
		{
			case "hold":
				Host.Hold(rest);
				return true;
			case "release":
				Host.Release(rest);
				return true;
			case "key":
				// The name must match a KeyCode member exactly, case included; a numeric string
				// also parses.
				if (!Enum.TryParse(rest, out key))
					return false;
				Host.PressKey(key);
				return true;
			case "axis":
				if (words.Length != 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
					return false;
				Host.SetAxis(words[1], x);
				return true;
			case "mouse":
				if (words.Length != 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
					|| !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					return false;
				Host.SetMouse(x, y);
				return true;
			case "click":
				Host.Click(rest);
				return true;
		}
		return false;
	}

	// The texts of the scene's TextMeshes (points, messages, the boss warning), each time one shows a new text.
	static void PrintTexts()
	{
		foreach (GameObject go in Host.Objects)
		{
			TextMesh text = go.GetComponent<TextMesh>();
			string shown;
			if (text == null || text.text.Length == 0 || (textsShown.TryGetValue(text, out shown) && shown == text.text))
				continue;
			textsShown[text] = text.text;
			Console.WriteLine(Stamp() + "text: " + text.text);
		}
		// Above 100 entries, drops the keys whose TextMesh has been destroyed, which Unity's
		// overloaded == reports as null. The keys are copied first because removing entries while
		// enumerating the dictionary would throw.
		if (textsShown.Count > 100)
		{
			foreach (TextMesh gone in new List<TextMesh>(textsShown.Keys))
			{
				if (gone == null)
					textsShown.Remove(gone);
			}
		}
	}
}
