// Stand-in for Unity (not Unity's code): the host's side of the engine. What the Unity player does for a game
// (loading its levels, running frames, reading the device) is asked for here by the program that runs the game.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		static string[] screen = new string[0];

		static Host()
		{
			Time.deltaTime = 1f / 60f;
		}

		// Receives Debug.Log and print.
		public static Action<string> Log;

		// What the GUI drew in the last frame, one entry a control: text, [button], (texture).
		public static string[] Screen { get { return screen; } }

		public static IEnumerable<GameObject> Objects { get { return Scene.objects.ToArray(); } }

		// PlayerPrefs are kept in this file; null keeps them in memory.
		public static string PrefsFile { set { PlayerPrefs.Open(value); } }

		public static void RegisterLevel(string name, Action build)
		{
			Scene.levels[name] = build;
		}

		public static void LoadLevel(string name)
		{
			Scene.Load(name);
		}

		// Takes a GameObject built for the level, with its children, out of the scene: Instantiate copies it.
		public static GameObject Prefab(GameObject go)
		{
			Scene.MakePrefab(go);
			return go;
		}

		public static void Frame()
		{
			Scene.Frame();
			screen = GUI.drawn.ToArray();
			if (GUI.click != null && Log != null)
				Log("no button '" + GUI.click + "' on the screen");
			GUI.click = null;
			Input.pressed.Clear();
			Input.keysPressed.Clear();
		}

		public static void Run(float seconds)
		{
			for (int frames = Mathf.RoundToInt(seconds / Time.deltaTime); frames > 0; frames--)
				Frame();
		}

		public static void Hold(string button)
		{
			if (Input.held.Add(button))
				Input.pressed.Add(button);
		}

		public static void Release(string button)
		{
			Input.held.Remove(button);
		}

		public static void PressKey(KeyCode key)
		{
			Input.keysPressed.Add(key);
		}

		public static void SetAxis(string axis, float value)
		{
			Input.axes[axis] = value;
		}

		public static void SetMouse(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0f);
		}

		// Clicks, in the next frame, the GUI button whose text starts with these words.
		public static void Click(string text)
		{
			GUI.click = text;
		}

		// A new start: empty scene, no input, time at zero, preferences and the social platform in memory.
		public static void Reset()
		{
			Scene.Clear();
			Input.held.Clear();
			Input.pressed.Clear();
			Input.keysPressed.Clear();
			Input.axes.Clear();
			Input.mousePosition = Vector3.zero;
			GUI.click = null;
			screen = new string[0];
			Time.time = 0f;
			PlayerPrefs.Open(null);
			Social.Reset();
		}
	}
}
