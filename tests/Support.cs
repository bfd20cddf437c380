// Drives the levels that example/ builds through the stand-in's frame loop, as the start does.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	// A new start of the game at the Game level (or another registered level), seeded, preferences in memory.
	public static void Start(string level = "Game", int seed = 7)
	{
		Host.Reset();
		Host.Log = null;
		// A fixed seed makes spawns repeat from run to run.
		UnityEngine.Random.seed = seed;
		Levels.Register();
		Host.LoadLevel(level);
		Host.Frame();
	}

	public static void NewGame(int seed = 7)
	{
		Start("Game", seed);
		Click("Play");
	}

	public static void Click(string button)
	{
		Host.Click(button);
		Host.Frame();
	}

	public static bool Shows(string text)
	{
		return Host.Screen.Any(line => line.Contains(text));
	}

	/// <summary>
	/// Returns the first match, or null when none exists, as on the logo screen.
	/// </summary>
	public static T Find<T>() where T : Component
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	public static GameController Game { get { return Find<GameController>(); } }

	public static GameObject[] Tagged(string tag)
	{
		return GameObject.FindGameObjectsWithTag(tag);
	}
}
