/*
 * Drives the example's game as a player does, for the tests. The engine's state is global, so the
 * tests run one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game {
	// A new player: no saved progress, scene 0 loaded.
	public static void Boot() {
		PlayerPrefs.DeleteAll();
		Scenes.Boot();
	}

	public static void Do(params string[] commands) {
		foreach (string command in commands) Host.Run(command);
	}

	// Loads the level and starts it with a click.
	public static void Play(int level) {
		Application.LoadLevel(level);
		Do("wait 2", "click 10 10");
	}

	public static GameObject Monkey { get { return GameObject.FindWithTag("Player"); } }

	public static string Sprite(string path) {
		Sprite sprite = GameObject.Find(path).GetComponent<SpriteRenderer>().sprite;
		return sprite ? sprite.name : null;
	}

	// What the commands print.
	public static string Output(params string[] commands) {
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { Do(commands); } finally { Console.SetOut(console); }
		return output.ToString();
	}
}
