/*
 * The host's part, which Unity plays for the real game: builds the scenes (Scenes.cs), loads scene 0,
 * then reads commands from standard input, one a line, and runs frames for them:
 *   click X Y            mouse down at screen pixel (X, Y) for one frame, up the next
 *   drag X1 Y1 X2 Y2     down at the first point, held while it moves to the second, up there
 *   key NAME             that key (A, Space, C) down for one frame, up the next
 *   wait N               N frames with no input
 *   show                 the screen as text
 * The screen is 800 x 480 pixels, (0, 0) at the bottom left. It ends at the end of input or on quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host {
	public static void Main() {
		Scenes.Boot();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
		PlayerPrefs.Save();
	}

	public static void Run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.Length == 0 ? "" : w[0]) {
			case "": break;
			case "click": Press(KeyCode.Mouse0, Point(w, 1)); break;
			case "key": Press(Enum.Parse<KeyCode>(w[1], true), Input.mousePosition); break;
			case "wait": Frames(int.Parse(w[1])); break;
			case "show": Console.Write(Show()); break;
			case "drag":
				Vector3 from = Point(w, 1), to = Point(w, 3);
				Input.mousePosition = from;
				Input.SetKey(KeyCode.Mouse0, true);
				for (int i = 0; i < 5; i++) {
					Frames(1);
					Input.mousePosition = from + (to - from) * ((i + 1) / 5f);
				}
				Input.SetKey(KeyCode.Mouse0, false);
				Frames(1);
				break;
			default: throw new FormatException();
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
			Console.WriteLine("Unknown command: " + line.Trim() + " (click X Y, drag X1 Y1 X2 Y2, key NAME, wait N, show)");
		}
	}

	static Vector3 Point(string[] w, int at) { return new Vector3(float.Parse(w[at], CultureInfo.InvariantCulture), float.Parse(w[at + 1], CultureInfo.InvariantCulture), 0); }

	static void Press(KeyCode key, Vector3 at) {
		Input.mousePosition = at;
		Input.SetKey(key, true);
		Frames(1);
		Input.SetKey(key, false);
		Frames(1);
	}

	static void Frames(int n) {
		for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame();
	}

	// Each active object that shows a sprite, a text or animator values, where a camera sees it.
	public static string Show() {
		var text = new StringBuilder(string.Format("== {0} ({1}) ==\n", Application.loadedLevelName, Application.loadedLevel));
		Camera[] cameras = UnityEngine.Object.FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.tag != "MainCamera").ToArray();
		var shown = new List<(float x, float y, string what)>();
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
			var parts = new List<string>();
			SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.enabled && sprite.sprite != null) parts.Add("sprite " + sprite.sprite.name);
			GUIText label = g.GetComponent<GUIText>();
			if (label != null && label.enabled) parts.Add("text \"" + label.text + "\"");
			Animator animator = g.GetComponent<Animator>();
			if (animator != null && animator.parameters.Count > 0)
				parts.Add("animator " + string.Join(" ", animator.parameters.Select(p => string.Format(CultureInfo.InvariantCulture, "{0}={1:0.##}", p.Key, p.Value))));
			if (parts.Count == 0) continue;
			Vector3 at = label != null ? g.transform.position
				: cameras.Select(c => c.WorldToViewportPoint(g.transform.position)).FirstOrDefault(OnScreen, new Vector3(-1, -1, 0));
			if (OnScreen(at)) shown.Add((at.x * Screen.width, at.y * Screen.height, g.name + ": " + string.Join(", ", parts)));
		}
		foreach (var s in shown.OrderByDescending(s => s.y).ThenBy(s => s.x)) text.AppendFormat("  ({0:F0}, {1:F0}) {2}\n", s.x, s.y, s.what);
		return text.ToString();
	}

	static bool OnScreen(Vector3 v) { return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1; }
}
