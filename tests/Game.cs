using System;
using System.IO;
using GlobalInfo;
using UnityEngine;
using Xunit;

// The engine and MainGameInfo are static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts the scenes that the example builds, as the player reaches them.</summary>
static class Game
{
	static Game ()
	{
		Scenes.Register ();
	}

	// Fresh saved progress, no stick held, then scene and its first frame.
	public static void Load (int scene, int maxLevels = 0)
	{
		Environment.SetEnvironmentVariable ("PLAYER_PREFS", Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".txt"));
		PlayerPrefs.SetInt ("MaxLevels", maxLevels);
		foreach (string axis in new [] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" })
			TouchController.SetAxis (axis, 0);
		Engine.quit = false;
		MainGameInfo.soundFlag = true;
		MainGameInfo.score = 0;
		Engine.LoadLevel (scene);
		Engine.Frame ();
	}

	// From level select into mission n, past its briefing by a tap.
	public static void Mission (int n, bool skipBriefing = true)
	{
		Load (2, 9);
		Click ("LevelSelect", "OnMission_" + n);
		Engine.Run (0.2f);
		if (skipBriefing) {
			Engine.Tap ();
			Engine.Run (0.04f);
		}
	}

	public static void Click (string name, string method) => Engine.Frame (() => GameObject.Find (name).SendMessage (method));

	public static void Escape ()
	{
		Engine.PressKey (KeyCode.Escape);
		Engine.Frame ();
	}

	public static void Run (float seconds) => Engine.Run (seconds);

	public static GameObject Find (string name) => GameObject.Find (name);

	public static T Get<T> (string name) where T : class => Find (name).GetComponent<T> ();

	public static bool Shown (string name) => Find (name) != null;

	// Holds a stick axis for that long, then lets go.
	public static void Hold (string axis, float value, float seconds)
	{
		TouchController.SetAxis (axis, value);
		Engine.Run (seconds);
		TouchController.SetAxis (axis, 0);
		Engine.Frame ();
	}

	public static void Fire (float seconds)
	{
		TouchController.PressButton ("FireButton");
		Run (seconds);
		TouchController.ReleaseButton ("FireButton");
		Engine.Frame ();
	}

	// What the run prints: ads, addresses.
	public static string Output (Action run)
	{
		TextWriter before = Console.Out;
		StringWriter text = new StringWriter ();
		Console.SetOut (text);
		try {
			run ();
		} finally {
			Console.SetOut (before);
		}
		return text.ToString ();
	}
}
